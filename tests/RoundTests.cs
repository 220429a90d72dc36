/*
 * ChooseRoundsTests checks that tapping a round count starts one fresh game and builds its rounds,
 * songs, judges and lifelines. It also checks that RoundService draws songs without repeats.
 * SpinTests checks the logo spin with the on-screen button and with a gyroscope. Both classes
 * build their scenes by hand on Host, wiring prefabs and child objects onto the scene components
 * before the first Step.
 */
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChooseRoundsTests : Host
{
    [Fact]
    public void TappingARoundCountStartsANewGameOnce()
    {
        var master = StartMaster();
        var games = Resolve<IGameService>();
        // The old game gets a round, a singer, a saved shot and that shot's JPG, so the test can
        // see the new game clear them. Player 3 is deselected so the new judges leave them out.
        var old = games.StartNewGame();
        var shot = System.Guid.NewGuid();
        games.StartRound();
        games.SetPlayer(old.Players.AllPlayers[0]);
        games.SaveSongShotForActiveRound(shot);
        File.WriteAllBytes(FileHelpers.GetJPGImagePath(shot), new byte[1]);
        var players = Resolve<IPlayersService>().GetAllPlayers();
        players.AllPlayers[2].IsSelected = false;
        Resolve<IPlayersService>().Save(players);

        // Counting existing log lines first lets the test check that exactly one new game starts.
        var started = EngineHost.Log.Count(l => l == "New Game Started");
        Navigation(MasterState.Spin);
        Add<PlayBackgroundAudio>();
        var prefab = new GameObject("RoundsPanel", typeof(MeshRenderer), typeof(RoundsPanel));
        var count = Child(prefab, "Rounds", typeof(MeshRenderer), typeof(TextMesh));
        var label = Child(prefab, "RoundsText", typeof(MeshRenderer), typeof(TextMesh));
        Child(prefab, "Back", typeof(MeshRenderer));
        prefab.GetComponent<RoundsPanel>().rounds = count;
        prefab.GetComponent<RoundsPanel>().RoundsText = label;
        EngineHost.MarkPrefab(prefab);
        var drum = new GameObject("Drum", typeof(UISlider));
        var carousel = drum.AddComponent<RoundsCarousel>();
        carousel.panelPrefab = prefab;
        carousel.touchBlocker = Child(drum, "Blocker");
        var back = new GameObject("Back");
        Child(back, "Text", typeof(Text));
        Add<ChooseRoundsScene>().BackButtonObject = back;
        Step();

        var panels = carousel.panelList.Select(p => p.GetComponent<RoundsPanel>()).ToArray();
        // Counts run 6 to 16 in steps of 2, with panels starting at 10, so tapping panels[1] picks
        // 12.
        Assert.Equal(new[] { "10", "12", "14", "16", "6", "8" }, panels.Select(p => p.rounds.GetComponent<TextMesh>().text));
        Assert.All(panels, p => Assert.Equal(English.RoundsCarousel, p.RoundsText.GetComponent<TextMesh>().text));
        Assert.Equal(English.BackButton, back.GetComponentInChildren<Text>().text);

        // The second tap is ignored: only one navigation and one new game are logged.
        panels[1].SendMessage("OnTouch");
        panels[1].SendMessage("OnTouch");
        StepFor(0.6f);
        Assert.Equal(12, Prefs.GetRoundsValue());
        Assert.Equal("Spinning", Scene);
        Assert.Equal(1, EngineHost.Log.Count(l => l == "Navigating to scene: Spinning"));
        Assert.Equal(started + 1, EngineHost.Log.Count(l => l == "New Game Started"));
        // Starting the new game deletes the old shot's image.
        Assert.False(File.Exists(FileHelpers.GetJPGImagePath(shot)));

        var game = new RepositoryService<Game>().Get();
        // The selected players sorted by Order judge every round, so player 3 is absent.
        var selected = players.AllPlayers.Where(p => p.IsSelected).OrderBy(p => p.Order).Select(p => p.Id).ToArray();
        Assert.Equal(Enumerable.Range(1, 12), game.Rounds.Select(r => r.RoundNo));
        Assert.All(game.Rounds, r =>
        {
            Assert.Equal(RoundStatus.NotStarted, r.RoundStatus);
            Assert.NotNull(r.Song);
            Assert.Equal(selected, r.Scores.Select(s => s.Player.Id));
        });
        // Five selected players with three lifelines each gives 15. Each player's lifelines are
        // Spin again, Group song and Shuffle song in that order.
        Assert.Equal(15, game.Lifelines.Count);
        Assert.All(game.Lifelines, l => Assert.False(l.Used));
        Assert.Equal(new[] { "Spin again", "Group song", "Shuffle song" }, game.Lifelines.Where(l => l.Player.Id == selected[0]).Select(l => l.ActionName));
    }

    [Fact]
    public void SongsAreDrawnWithoutRepeatUntilThePlaylistIsUsed()
    {
        // With 3 songs and 5 rounds, the first three rounds use each song once and the last two
        // use two different songs.
        var playlist = new Playlist { Songs = Enumerable.Range(1, 3).Select(i => new Song { Id = System.Guid.NewGuid(), Name = "s" + i }).ToList() };
        var players = new Players { AllPlayers = new[] { new Player { Id = System.Guid.NewGuid() } }.ToList() };
        var rounds = new RoundService().GenerateRounds(5, playlist, players);
        Assert.Equal(3, rounds.Take(3).Select(r => r.Song.Id).Distinct().Count());
        Assert.Equal(2, rounds.Skip(3).Select(r => r.Song.Id).Distinct().Count());

        // ReshuffleSong returns a song other than the one passed in.
        var other = new RoundService().ReshuffleSong(playlist.Songs[0], playlist);
        Assert.NotEqual(playlist.Songs[0].Id, other.Id);
    }
}

public class SpinTests : Host
{
    SpinningScene _spin;
    AnimateLogo _logo;

    void OpenSpin()
    {
        var master = StartMaster();
        // A started game plus the Spin scene puts round 1 in progress. The logo spins for one
        // second and pulses twice, and the texts zoom and dissolve over half a second each.
        Resolve<IGameService>().StartNewGame();
        Navigation(MasterState.SelectPlayer);
        var logo = Ui("Logo", typeof(Image));
        _logo = logo.AddComponent<AnimateLogo>();
        _logo.SpinTime = 1;
        _logo.PulsingTime = 0.25f;
        _logo.PulseZoomFactor = 0.5f;
        _logo.PulseNumberTimes = 2;
        _spin = Add<SpinningScene>();
        _spin.Logo = logo;
        _spin.AudioSource = new GameObject("Audio", typeof(AudioSource));
        _spin.AudioClipClick = (AudioClip)Resources.Load("cheers_clipped");
        _spin.AudioClickStopped = (AudioClip)Resources.Load("cheers_clipped");
        _spin.RoundNo = Zoom("RoundNo");
        _spin.SpinNow = Zoom("SpinNow");
        _spin.EndSpinButton = new GameObject("EndSpin");
        _spin.EndSpinButton.SetActive(false);
        _spin.spinButton = new GameObject("SpinButton");
        Child(_spin.spinButton, "Text", typeof(Text));
        _spin.spinButton.SetActive(false);
        Step();
    }

    static GameObject Zoom(string name)
    {
        var go = Ui(name, typeof(Text));
        var zoom = go.AddComponent<ZoomOut>();
        zoom.ZoomOutTime = 0.5f;
        zoom.DissolveTime = 0.5f;
        zoom.ZoomLevel = 3;
        return go;
    }

    [Fact]
    public void WithoutAGyroTheButtonSpinsAndStopsTheLogo()
    {
        OpenSpin();
        Assert.Equal(RoundStatus.InProgress, new RepositoryService<Game>().Get().Rounds[0].RoundStatus);
        Assert.Equal(English.RoundSpinPrompt + " 1", _spin.RoundNo.GetComponent<Text>().text);
        Assert.Equal(English.SpinNowPrompt, _spin.SpinNow.GetComponent<Text>().text);
        Assert.True(_spin.spinButton.activeSelf);

        // The logo animation starts and hides the round number. The logo image then hides and the
        // spin prompt shows.
        Assert.True(EngineHost.StepUntil(() => _logo.animate, 200));
        Assert.False(_spin.RoundNo.GetComponent<Text>().enabled);
        Assert.True(EngineHost.StepUntil(() => !_logo.GetComponent<Image>().enabled, 500));
        Assert.True(_spin.SpinNow.GetComponent<Text>().enabled);

        // The first call starts the spin and relabels the button. The second stops it, and the
        // scene moves to SelectPlayer with the logo back at z 0.
        _spin.StartStopSpin();
        Assert.Equal(English.EndSpinButton, _spin.spinButton.GetComponentInChildren<Text>().text);
        StepFor(0.5f);
        Assert.NotEqual(0f, _logo.transform.eulerAngles.z);
        _spin.StartStopSpin();
        Assert.True(EngineHost.StepUntil(() => Scene == "SelectPlayer", 500));
        Assert.Equal(0f, _logo.transform.eulerAngles.z);
    }

    [Fact]
    public void WithAGyroTurningPastHalfATurnSpinsTheLogo()
    {
        // With a gyroscope the button is hidden. A short negative turn leaves the spin unstarted,
        // and the scene ends up Menu.
        SystemInfo.supportsGyroscope = true;
        OpenSpin();
        Assert.False(_spin.spinButton.activeSelf);

        Input.gyro.rotationRateUnbiased = new Vector3(0, -3, 0);
        StepFor(0.4f);
        Input.gyro.rotationRateUnbiased = Vector3.zero;
        StepFor(3);
        Assert.False(_spin.spinningMovedFarEnoughToStart);
        Assert.Equal("Menu", Scene);

        // A longer positive turn sets spinningMovedFarEnoughToStart. The logo then stops within 15
        // degrees of upright as SelectPlayer loads.
        Input.gyro.rotationRateUnbiased = new Vector3(0, 3, 0);
        StepFor(0.7f);
        Assert.True(_spin.spinningMovedFarEnoughToStart);
        StepFor(0.5f);
        Input.gyro.rotationRateUnbiased = Vector3.zero;
        Assert.True(EngineHost.StepUntil(() => Scene == "SelectPlayer", 500, 0.0173f));
        var z = _logo.transform.eulerAngles.z;
        Assert.True(z < 15 || z > 345);
    }
}
