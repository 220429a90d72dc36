using System;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// The host's part for a test: a reset engine in a fresh working directory, a container with the
/// game's bindings, and the scene objects that a test builds and injects.
/// </summary>
[Collection("Engine")]
public abstract class Host : IDisposable
{
    readonly string _oldDirectory = Directory.GetCurrentDirectory();
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "sts-" + Guid.NewGuid().ToString("N"));
    protected DiContainer Container;

    protected Host()
    {
        Directory.CreateDirectory(Dir);
        Directory.SetCurrentDirectory(Dir);
        EngineHost.Reset();
        NewContainer();
    }

    protected void NewContainer()
    {
        Container = new DiContainer();
        var installer = new GameObject("SceneContext").AddComponent<SetupInstaller>();
        installer.Container = Container;
        installer.InstallBindings();
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(_oldDirectory);
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }

    protected T Resolve<T>() { return Container.Resolve<T>(); }

    /// <summary>
    /// Adds a behaviour to a new object (or the one given) and injects it, as the scene's context does.
    /// </summary>
    protected T Add<T>(GameObject go = null) where T : MonoBehaviour
    {
        var component = (go ?? new GameObject(typeof(T).Name)).AddComponent<T>();
        Container.Inject(component);
        return component;
    }

    protected static GameObject Ui(string name, params Type[] components)
    {
        return new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
    }

    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The first scene's MasterScript with its music, started: it has loaded "Menu".
    /// </summary>
    protected MasterScript StartMaster()
    {
        var go = new GameObject("MasterScript");
        var music = go.AddComponent<AudioSource>();
        music.clip = (AudioClip)Resources.Load("punky_clipped");
        music.loop = true;
        var master = Add<MasterScript>(go);
        Step();
        return master;
    }

    /// <summary>
    /// A SceneNavigation with the scene's states, started.
    /// </summary>
    protected SceneNavigation Navigation(MasterState one, MasterState two = MasterState.Menu, MasterState three = MasterState.Menu, MasterState four = MasterState.Menu)
    {
        var nav = Add<SceneNavigation>();
        nav.optionOne = one;
        nav.optionTwo = two;
        nav.optionThree = three;
        nav.optionFour = four;
        return nav;
    }

    protected static void Step(int frames = 1, float deltaTime = 0.02f)
    {
        for (var i = 0; i < frames; i++) EngineHost.Step(deltaTime);
    }

    protected static void StepFor(float seconds) { Step((int)Math.Ceiling(seconds / 0.02f)); }

    protected static string Scene { get { return SceneManager.loadedSceneName; } }

    protected static bool Logged(string line) { lock (EngineHost.Log) return EngineHost.Log.Contains(line); }

    protected Language English { get { return Resolve<ILanguageService>().Language; } }
}

public static class Pictures
{
    /// <summary>
    /// Writes a 1024x1024 ARGB32 picture file of distinct colours, as the game's writers save one,
    /// and returns the colours.
    /// </summary>
    public static Color32[] Write(string name)
    {
        var bytes = new byte[1024 * 1024 * 4];
        var colours = new Color32[1024 * 1024];
        for (var i = 0; i < colours.Length; i++)
        {
            colours[i] = new Color32((byte)(i % 251), (byte)(i / 1024 % 256), 77, 255);
            bytes[i * 4] = 255;
            bytes[i * 4 + 1] = colours[i].r;
            bytes[i * 4 + 2] = colours[i].g;
            bytes[i * 4 + 3] = 77;
        }
        File.WriteAllBytes(FileHelpers.GetT2DImagePath(name), bytes);
        return colours;
    }
}
