/*
 * Drives the player-choice and song-show scenes of the game through the test host's simulated
 * frames. Each test calls a setup method first. It prepares a saved game round through resolved
 * services, lists the scenes it expects with Navigation, and wires the scene's components by hand
 * before one Step. The tests then move the mouse or send OnTouch to panels and step time forward.
 * They check the scene name and the game read back from a new RepositoryService, so the assertions
 * see what was saved rather than in-memory objects.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers the player drum: one panel per selected player, a drag that turns it, a coast that
/// settles it, and a tap that picks the singer.
/// </summary>
public class SelectPlayerTests : Host
{
    /// <summary>
    /// Pixels returned by Pictures.Write, kept so a panel's texture can be compared with them pixel
    /// by pixel.
    /// </summary>
    Color32[] _picture;
    /// <summary>
    /// The drum component whose panelList the tests read and whose y rotation they track.
    /// </summary>
    FlexibleCylinderLR _drum;

    /// <summary>
    /// Saves the players at indices from players up to 5 as unselected, then starts a game and a
    /// round. With players = 3, indices 3, 4 and 5 are cleared; with 6 the loop does not run. The
    /// loop indexes AllPlayers up to 5, so six players must already be saved.
    /// </summary>
    void OpenSelectPlayer(int players)
    {
        StartMaster();
        _picture = Pictures.Write("PlayerPic");
        var all = Resolve<IPlayersService>().GetAllPlayers();
        for (var i = players; i < 6; i++) all.AllPlayers[i].IsSelected = false;
        Resolve<IPlayersService>().Save(all);
        Resolve<IGameService>().StartNewGame();
        Resolve<IGameService>().StartRound();

        Navigation(MasterState.ShowSong);
        Add<PlayBackgroundAudio>();
        var prefab = new GameObject("Panel", typeof(BoxCollider), typeof(ScrollSelectPanel));
        prefab.layer = 9;
        var panel = prefab.GetComponent<ScrollSelectPanel>();
        panel.star = Child(prefab, "Star", typeof(MeshRenderer));
        panel.nameText = Child(prefab, "Name", typeof(MeshRenderer), typeof(TextMesh));
        panel.nameBanner = Child(prefab, "Banner", typeof(MeshRenderer));
        panel.playerImage = Child(prefab, "Image", typeof(MeshRenderer));
        EngineHost.MarkPrefab(prefab);
        var drum = new GameObject("Drum", typeof(UISlider));
        // Placed 50 units along +z, the default forward direction of the camera created below at
        // the origin.
        drum.transform.position = new Vector3(0, 0, 50);
        _drum = drum.AddComponent<FlexibleCylinderLR>();
        _drum.touchBlocker = Child(drum, "Blocker");
        Add<SelectPlayerCylinder>().panelPrefab = prefab;
        Add<SelectPlayerScene>();
        var camera = new GameObject("Camera", typeof(Camera));
        Add<TouchController>().cam = camera.GetComponent<Camera>();
        Step();
    }

    /// <summary>
    /// Keeps panelList order, which the first test expects to follow player order.
    /// </summary>
    ScrollSelectPanel[] Panels() { return _drum.panelList.Select(p => p.GetComponent<ScrollSelectPanel>()).ToArray(); }

    /// <summary>
    /// Reads the game through a new repository, so the round returned is the saved one.
    /// </summary>
    static Round Round() { return new RepositoryService<Game>().Get().Rounds[0]; }

    [Fact]
    public void TheDrumTurnsCoastsAndTheTappedPanelSings()
    {
        OpenSelectPlayer(6);
        var panels = Panels();
        Assert.Equal(new[] { English.PlayerOne, English.PlayerTwo, English.PlayerThree, English.PlayerFour, English.PlayerFive, English.PlayerSix },
            panels.Select(p => p.nameText.GetComponent<TextMesh>().text));
        var texture = (Texture2D)panels[4].playerImage.GetComponent<Renderer>().material.mainTexture;
        // GetPixels returns Color, so the Color32 picture is converted before the two are
        // compared.
        Assert.Equal(_picture.Select(c => (Color)c), texture.GetPixels());

        // Holding the button while x falls from 900 to 600 in steps of 30 gives 11 frames of
        // leftward drag.
        Input.mouseButtonHeld = true;
        for (var x = 900; x >= 600; x -= 30)
        {
            Input.mousePosition = new Vector3(x, 500, 0);
            Step();
        }
        Input.mouseButtonHeld = false;
        Step();
        // After release the drum has turned. Five more seconds change the angle again and leave it
        // on a multiple of 60 degrees, one sixth of a turn, to 3 decimals. A further second leaves
        // it unchanged, so the coast has stopped.
        var turned = _drum.transform.eulerAngles.y;
        Assert.NotEqual(0f, turned);
        StepFor(5);
        var rest = _drum.transform.eulerAngles.y;
        Assert.NotEqual(turned, rest);
        Assert.Equal(0f, rest % 60f, 3);
        StepFor(1);
        Assert.Equal(rest, _drum.transform.eulerAngles.y);

        // Both taps land in the same frame, but the saved singer is the fourth player, so the
        // later tap on panels[5] does not replace the first choice.
        panels[3].SendMessage("OnTouch");
        panels[5].SendMessage("OnTouch");
        Step();
        Assert.Equal("ShowSong", Scene);
        Assert.Equal(English.PlayerFour, Round().PlayerSelected.Name);
    }

    [Fact]
    public void ATapOnAPanelOfARowPicksThatPlayer()
    {
        // With three players, a press at (48, 0) and a release 0.2 units away count as a tap. The
        // test relies on the third player's panel lying under that point.
        OpenSelectPlayer(3);
        Input.mousePosition = new Vector3(48, 0, 0);
        Input.mouseButtonHeld = true;
        Step();
        Input.mousePosition = new Vector3(48.2f, 0.1f, 0);
        Input.mouseButtonHeld = false;
        Step(2);
        Assert.Equal("ShowSong", Scene);
        Assert.Equal(English.PlayerThree, Round().PlayerSelected.Name);
    }
}

/// <summary>
/// Covers the song-show scene: the scrolling song title, the singer's spinning album, and the
/// lifeline carousel whose panels lead to Perform, Spin, a new song or the lifeline menu.
/// </summary>
public class ShowSongTests : Host
{
    ShowSongScene _show;
    LifelineCarousel _carousel;
    SongNameScroll _scroll;
    SpinningPlayerAlbum _album;
    /// <summary>
    /// Seven 2 by 2 textures named lifeline0 to lifeline6, so a panel's lifeline is identified by
    /// its texture name.
    /// </summary>
    Texture[] _textures;

    /// <summary>
    /// Sets the player at index 1 as singer. If used is given, its first three flags spend the
    /// matching round lifelines, in GetRoundLifelines order, before the scene is built; it needs at
    /// least three entries. Null leaves every lifeline unused.
    /// </summary>
    void OpenShowSong(bool[] used = null)
    {
        StartMaster();
        Pictures.Write("PlayerPic");
        var games = Resolve<IGameService>();
        var game = games.StartNewGame();
        games.StartRound();
        games.SetPlayer(game.Players.AllPlayers[1]);
        if (used != null)
            for (var i = 0; i < 3; i++)
                if (used[i]) games.UseLifeline(games.GetRoundLifelines()[i]);

        Navigation(MasterState.Perform, MasterState.Menu, MasterState.Spin, MasterState.ShowSong);
        Add<PlayBackgroundAudio>();
        _scroll = Add<SongNameScroll>();
        _scroll.textA = Ui("A", typeof(Text), typeof(ContentSizeFitter));
        _scroll.textB = Ui("B", typeof(Text), typeof(ContentSizeFitter));
        _album = Add<SpinningPlayerAlbum>();
        _album.spinRepeatRate = 3;
        _album.playerImage = new GameObject("PlayerImage", typeof(MeshRenderer));
        _album.albumArt = new GameObject("AlbumArt", typeof(MeshRenderer));
        _album.note1 = new GameObject("Note1");
        _album.note2 = new GameObject("Note2");
        _album.note1.SetActive(false);
        // The notes start inactive, so a later check can see the album switch them on.
        _album.note2.SetActive(false);

        var prefab = new GameObject("LifelinePanel", typeof(MeshRenderer), typeof(LifelinePanel));
        // Four child parts; PanelTexture reads the texture of the first one.
        for (var i = 0; i < 4; i++) Child(prefab, "Part" + i, typeof(MeshRenderer));
        EngineHost.MarkPrefab(prefab);
        var drum = new GameObject("Drum", typeof(UISlider));
        _carousel = drum.AddComponent<LifelineCarousel>();
        _carousel.panelPrefab = prefab;
        _carousel.touchBlocker = Child(drum, "Blocker");
        _textures = Enumerable.Range(0, 7).Select(i => (Texture)new Texture2D(2, 2) { name = "lifeline" + i }).ToArray();
        _carousel.lifelineTextures = _textures;

        _show = Add<ShowSongScene>();
        _show.playerImage = _album.playerImage;
        _show.albumArt = _album.albumArt;
        Step();
    }

    /// <summary>
    /// Name of the texture on the first child of a carousel panel, used to tell which lifeline the
    /// panel shows.
    /// </summary>
    string PanelTexture(int panel) { return _carousel.panelList[panel].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture.name; }

    static Game Saved() { return new RepositoryService<Game>().Get(); }

    [Fact]
    public void TheSongTheSingerAndTheLifelinesShow()
    {
        OpenShowSong(new[] { false, true, false });
        var song = Saved().Rounds[0].Song;
        // Both halves of the marquee show "Artist: Name  -  ". B starts exactly one width of A to
        // the right of A: if A is 200 wide at x 0, B sits at 200. After one Step B has moved left.
        var text = song.Artist + ": " + song.Name + "  -  ";
        Assert.Equal(text, _scroll.textA.GetComponent<Text>().text);
        Assert.Equal(text, _scroll.textB.GetComponent<Text>().text);
        var startB = _scroll.textB.transform.localPosition.x;
        Assert.Equal(_scroll.textA.GetComponent<RectTransform>().rect.width, startB - _scroll.textA.transform.localPosition.x, 3);
        Step();
        Assert.True(_scroll.textB.transform.localPosition.x < startB);
        Assert.NotNull(_show.playerImage.GetComponent<Renderer>().material.mainTexture);
        Assert.True(_album.note1.activeSelf && _album.note2.activeSelf);
        // Pins the lifeline order on the first four panels when only the second lifeline is spent.
        Assert.Equal(new[] { "lifeline3", "lifeline0", "lifeline5", "lifeline2" }, Enumerable.Range(0, 4).Select(PanelTexture));

        _carousel.panelList[2].SendMessage("OnTouch");
        StepFor(0.6f);
        Assert.Equal("Menu", Scene);
        // One lifeline is used, the one spent in setup, so panel 2 leads to Menu without spending
        // another.
        Assert.Single(Saved().Lifelines, l => l.Used);
    }

    [Fact]
    public void PerformFadesTheMusicOut()
    {
        OpenShowSong();
        _carousel.panelList[0].SendMessage("OnTouch");
        // Menu appears after a single Step, but Perform only after a further 0.6 seconds.
        Step();
        Assert.Equal("Menu", Scene);
        StepFor(0.6f);
        Assert.Equal("Perform", Scene);
    }

    [Fact]
    public void SpinAgainClearsTheSingerForThisPlayerOnly()
    {
        OpenShowSong();
        _carousel.panelList[1].SendMessage("OnTouch");
        // The tapped panel changes to lifeline4 at once, before any Step runs.
        Assert.Equal("lifeline4", PanelTexture(1));
        StepFor(0.6f);
        // The scene is named "Spinning", not "Spin". The round's singer is cleared, and the one
        // spent lifeline is "Spin again", tied to the player at index 1.
        Assert.Equal("Spinning", Scene);
        var game = Saved();
        Assert.Null(game.Rounds[0].PlayerSelected);
        var spent = game.Lifelines.Where(l => l.Used).Single();
        Assert.Equal("Spin again", spent.ActionName);
        Assert.Equal(Resolve<IPlayersService>().Get().AllPlayers[1].Id, spent.Player.Id);
    }

    [Fact]
    public void ShuffleGivesAnotherSongAtOnce()
    {
        OpenShowSong();
        var before = Saved().Rounds[0].Song.Id;
        _carousel.panelList[3].SendMessage("OnTouch");
        // Shuffling stays on ShowSong and saves a different song id after a single Step.
        Step();
        Assert.Equal("ShowSong", Scene);
        Assert.NotEqual(before, Saved().Rounds[0].Song.Id);
    }

    [Fact]
    public void TheLifelineSceneOffersAButtonPerLifeline()
    {
        OpenShowSong();
        // Navigation is called again before LifelineScene is added to the already-built scene.
        Navigation(MasterState.Perform, MasterState.Menu, MasterState.Spin, MasterState.ShowSong);
        Ui("Canvas");
        var prefab = Ui("LifelineButton", typeof(LifelineSelect));
        Child(prefab, "Text", typeof(RectTransform), typeof(Text));
        EngineHost.MarkPrefab(prefab);
        var scene = Add<LifelineScene>();
        scene.lifelinePrefab = prefab;
        scene.playerName = new GameObject("Name", typeof(Text));
        Step();
        var buttons = GameObject.Find("Canvas").GetComponentsInChildren<LifelineSelect>();
        Assert.Equal(new[] { "Spin again", "Group song", "Shuffle song" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // Buttons run right to left in list order, at x 1600, 960 and 320. Choosing the second,
        // "Group song", leads to Perform.
        Assert.Equal(new[] { 1600f, 960f, 320f }, buttons.Select(b => b.transform.position.x));
        Assert.Equal(English.PlayerTwo, scene.playerName.GetComponent<Text>().text);
        buttons[1].SelectLifeline();
        Step();
        Assert.Equal("Perform", Scene);
    }

    [Fact]
    public void TheSongCylinderRoutesItsPanelsToTheSameChoices()
    {
        // Spends the third lifeline, then builds the song cylinder with the same flags. Add with
        // the drum attaches ShowSongCylinder to the same object as the FlexibleCylinder.
        OpenShowSong(new[] { false, false, true });
        var prefab = new GameObject("CylinderPanel", typeof(MeshRenderer));
        Child(prefab, "Face", typeof(MeshRenderer), typeof(PanelTouch));
        EngineHost.MarkPrefab(prefab);
        var drum = new GameObject("Cylinder", typeof(UISlider));
        var cylinder = drum.AddComponent<FlexibleCylinder>();
        cylinder.touchBlocker = Child(drum, "Blocker");
        var song = Add<ShowSongCylinder>(drum);
        song.panelPrefab = prefab;
        song.lifelineList = _textures.ToList();
        Step();
        song.BuildCylinder(new[] { false, false, true });
        var faces = cylinder.panelList.Select(p => p.transform.GetChild(0)).ToArray();
        Assert.Equal(new[] { "lifeline0", "lifeline1", "lifeline2", "lifeline6" }, faces.Take(4).Select(f => f.GetComponent<Renderer>().material.mainTexture.name));

        // Face 3 leads to Menu and face 2 to Perform. Only "Group song" is then counted among the
        // used lifelines matching that name.
        faces[3].SendMessage("OnTouch");
        StepFor(0.6f);
        Assert.Equal("Menu", Scene);
        faces[2].SendMessage("OnTouch");
        StepFor(0.6f);
        Assert.Equal("Perform", Scene);
        Assert.Single(Saved().Lifelines, l => l.Used && l.ActionName == "Group song");
    }
}
