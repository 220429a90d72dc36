/*
 * Tests of language choice: the drum of language panels turning under the mouse and settling, a
 * tapped panel setting the language and renaming default players, an unknown language changing
 * nothing, and the language scene naming the system language. OpenLanguages builds the panel
 * prefab, the drum and its scene and runs one frame; tests then drive the mouse or messages, step
 * frames and check flags, prefs, stored players and the loaded scene.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : Host
{
    LanguageCarousel _carousel;

    /// <summary>
    /// The language drum: a panel prefab with its flag and banner, the drum with its slider, the
    /// scene, the music and the navigation.
    /// </summary>
    void OpenLanguages()
    {
        Navigation(MasterState.Menu);
        Add<PlayBackgroundAudio>();
        var prefab = new GameObject("LanguagePanel", typeof(MeshRenderer), typeof(BoxCollider));
        var flag = Child(prefab, "Flag", typeof(MeshRenderer));
        Child(prefab, "Banner", typeof(MeshRenderer));
        prefab.AddComponent<LanguagePanel>().flag = flag;
        EngineHost.MarkPrefab(prefab);

        var drum = new GameObject("Carousel");
        drum.transform.position = new Vector3(0, 0, 80);
        drum.AddComponent<UISlider>();
        _carousel = drum.AddComponent<LanguageCarousel>();
        _carousel.panelPrefab = prefab;
        _carousel.touchBlocker = Child(drum, "TouchBlocker");
        Add<LanguageCarouselScene>();
        Step();
    }

    /// <summary>
    /// Flag texture names of the drum's panels in panelList order.
    /// </summary>
    string[] Flags()
    {
        return _carousel.panelList.Select(p => p.GetComponent<LanguagePanel>().flag.GetComponent<Renderer>().material.mainTexture.name).ToArray();
    }

    [Fact]
    public void TheDrumShowsTheLanguagesAndTurnsWithTheMouse()
    {
        StartMaster();
        OpenLanguages();
        // Six panels carry four languages, the last two repeating.
        Assert.Equal(new[] { "English", "Polish", "Czechia", "Slovakia", "Czechia", "Slovakia" }, Flags());

        Input.mousePosition = new Vector3(500, 100, 0);
        Input.mouseButtonHeld = true;
        // Dragging up from y 100 to 900 in 40-pixel steps, one frame each, turns the drum 90 to
        // 150 degrees and gives the fifth panel a new flag.
        for (var y = 100; y <= 900; y += 40)
        {
            Input.mousePosition = new Vector3(500, y, 0);
            Step();
        }
        Assert.InRange(_carousel.transform.eulerAngles.x, 90f, 150f);
        Assert.Equal(new[] { "English", "Polish", "Czechia", "Slovakia", "English", "Slovakia" }, Flags());

        // Once released the drum settles on a multiple of 60 degrees; 0 and 360 are both accepted.
        Input.mouseButtonHeld = false;
        StepFor(5);
        Assert.Contains(Mathf.RoundToInt(_carousel.transform.eulerAngles.x), new[] { 0, 60, 120, 180, 240, 300, 360 });
    }

    [Fact]
    public void TappingAPanelSetsTheLanguageAndRenamesDefaultPlayers()
    {
        var master = StartMaster();
        var players = Resolve<IPlayersService>().GetAllPlayers();
        // A renamed player, stored before the change, keeps the name while default names turn
        // Polish.
        players.AllPlayers[1].Name = "MARIA";
        Resolve<IPlayersService>().Save(players);
        master.EnterState(MasterState.Language);
        Step();
        OpenLanguages();
        var source = master.audioSource;
        StepFor(1);
        var volume = source.volume;

        _carousel.panelList[1].SendMessage("OnTouch");
        _carousel.panelList[1].SendMessage("OnTouch");
        Step();

        Assert.Equal("Polish", Prefs.GetLanguageValue());
        var names = new RepositoryService<Players>().Get().AllPlayers.Select(p => p.Name).ToArray();
        Assert.Equal(new[] { "GRACZ 1", "MARIA", "GRACZ 3", "GRACZ 4", "GRACZ 5", "GRACZ 6" }, names);
        Assert.Equal("Menu", Scene);
        // One navigation to Menu came from StartMaster, the second from the tap.
        Assert.Equal(2, EngineHost.Log.Count(l => l == "Navigating to scene: Menu"));

        // The menu opened afterwards shows Polish text, and the music keeps playing no quieter
        // than before.
        Navigation(MasterState.StartNewGame);
        Add<PlayBackgroundAudio>();
        var play = new GameObject("Play");
        Child(play, "Text", typeof(Text));
        var menu = Add<MenuScene>();
        menu.BtnPlayGameObject = play;
        menu.BtnPlaylistObject = new GameObject("Playlist", typeof(Text));
        Step();
        Assert.Equal("GRAJ", play.GetComponentInChildren<Text>().text);
        Assert.True(source.isPlaying);
        Assert.True(source.volume >= volume);
    }

    [Fact]
    public void AnUnknownLanguageChangesNothing()
    {
        var service = Resolve<ILanguageService>();
        var before = Resolve<IPlayersService>().GetAllPlayers().AllPlayers.Select(p => p.Name).ToArray();
        // An unknown name leaves the prefs and texts in English and the stored names unchanged.
        service.SetNewLanguage("Klingon");
        Assert.Equal("English", Prefs.GetLanguageValue());
        Assert.Equal("PLAY", service.Language.PlayGame);
        Assert.Equal(before, new RepositoryService<Players>().Get().AllPlayers.Select(p => p.Name));
    }

    [Fact]
    public void TheLanguageSceneShowsTheSystemLanguage()
    {
        var text = new GameObject("DeviceLanguage", typeof(Text));
        Add<LanguageScene>().DeviceLanguageObject = text;
        Step();
        Assert.Equal("English", text.GetComponent<Text>().text);
    }
}
