// The host's part for the game's first scene, as Unity and Zenject's SceneContext do it: bind the
// services, inject the scene's objects, then run the player loop until the menu has loaded.
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public static class Program
{
    public static int Main()
    {
        var container = new DiContainer();
        var installer = new GameObject("SceneContext").AddComponent<SetupInstaller>();
        installer.Container = container;
        installer.InstallBindings();

        var master = new GameObject("MasterScript");
        var music = master.AddComponent<AudioSource>();
        music.clip = (AudioClip)Resources.Load("punky_clipped");
        music.loop = true;
        var masterScript = master.AddComponent<MasterScript>();

        var convert = new GameObject("ConvertPNGToTextBytes").AddComponent<ConvertPNGToTextBytes>();
        convert.textToConvert = new Texture2D(1024, 1024);

        container.Inject(masterScript);
        container.Inject(convert);

        var loaded = EngineHost.StepUntil(() => SceneManager.loadedSceneName == "Menu", 100);
        return loaded ? 0 : 1;
    }
}
