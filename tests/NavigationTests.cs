/*
 * Tests drive MasterScript and PlayBackgroundAudio through the Host base class. They check which
 * scene each MasterState loads, how Continue and Spin follow the saved game, and how background
 * music fades around a scene change. Each test calls StartMaster first. It then alternates state
 * changes with Step so that a change has taken effect before Scene is read. Enter wraps that
 * pattern, and Music builds the navigation object that the music tests use.
 */
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class NavigationTests : Host
{
    /// <summary>
    /// Enters the state and runs one Step so the load requested by EnterState finishes, then
    /// returns the scene that is loaded at that point.
    /// </summary>
    string Enter(MasterScript master, MasterState state)
    {
        master.EnterState(state);
        Step();
        return Scene;
    }

    [Fact]
    public void SceneNavigationOptionsEnterTheirStatesScenes()
    {
        StartMaster();
        var expected = new[] { "Settings", "ChooseRounds", "Playlist", "LanguageCarousel" };
        // A fresh navigation object is built on each pass because choosing an option leaves the
        // scene. The four states map in order to OptionOne to OptionFour, so pass 2 calls
        // OptionThree and expects Playlist.
        for (var option = 0; option < 4; option++)
        {
            var nav = Navigation(MasterState.Settings, MasterState.ChooseRounds, MasterState.Playlist, MasterState.Language);
            Step();
            // Picks the delegate at index option so one loop body covers all four buttons.
            new System.Action[] { nav.OptionOne, nav.OptionTwo, nav.OptionThree, nav.OptionFour }[option]();
            Step();
            Assert.Equal(expected[option], Scene);
        }
    }

    [Fact]
    public void EachStateLoadsItsScene()
    {
        var master = StartMaster();
        // Scene names often differ from the state names: EditPlayerName loads EditPlayerNames,
        // StartNewGame loads ChooseGamePlayers and ContinueGame with no saved game loads Menu.
        var scenes = new Dictionary<MasterState, string>
        {
            { MasterState.Menu, "Menu" }, { MasterState.Settings, "Settings" }, { MasterState.EditPlayerName, "EditPlayerNames" },
            { MasterState.ChooseRounds, "ChooseRounds" }, { MasterState.SelectPlayer, "SelectPlayer" }, { MasterState.ShowSong, "ShowSong" },
            { MasterState.Lifeline, "Lifeline" }, { MasterState.Perform, "Perform" }, { MasterState.Score, "Score" },
            { MasterState.Playlist, "Playlist" }, { MasterState.EndGame, "EndGame" }, { MasterState.Winner, "Winner" },
            { MasterState.EditPlayerPic, "EditPlayerPics" }, { MasterState.Language, "LanguageCarousel" },
            { MasterState.ChoosePlayers, "ChooseGamePlayers" }, { MasterState.AcceptPlayerPic, "AcceptPlayerPic" },
            { MasterState.StartNewGame, "ChooseGamePlayers" }, { MasterState.ContinueGame, "Menu" },
        };
        // All entries run on the same master without a restart, so each load also follows the one
        // before it.
        foreach (var pair in scenes)
            Assert.Equal(pair.Value, Enter(master, pair.Key));

        // WinnersJourney loads Menu and records the state it was entered from, so entering
        // Settings first makes lastMasterState Settings.
        Enter(master, MasterState.Settings);
        Assert.Equal("Menu", Enter(master, MasterState.WinnersJourney));
        Assert.Equal(MasterState.Settings, master.lastMasterState);
    }

    [Fact]
    public void ContinueAndSpinFollowTheSavedGame()
    {
        var master = StartMaster();
        var games = Resolve<IGameService>();
        var game = games.StartNewGame();
        Assert.Equal("ChooseGamePlayers", Enter(master, MasterState.ContinueGame));
        Assert.Equal("Spinning", Enter(master, MasterState.Spin));

        // Every round is marked completed and Score is stored as the game's state, then saved
        // before entering. After that Spin leads to EndGame and ContinueGame resumes Score.
        foreach (var round in game.Rounds) round.RoundStatus = RoundStatus.Completed;
        game.MasterState = MasterState.Score;
        games.Save(game);
        Assert.Equal("EndGame", Enter(master, MasterState.Spin));
        Assert.Equal("Score", Enter(master, MasterState.ContinueGame));
    }

    [Fact]
    public void PerformDropsTheMusicAndScoreAddsALoopThatWaits()
    {
        var master = StartMaster();
        // Perform leaves the master with no AudioSource, while Score adds one that loops
        // punky_clipped but is not yet playing.
        Enter(master, MasterState.Perform);
        Assert.Null(master.GetComponent<AudioSource>());

        Enter(master, MasterState.Score);
        var source = master.GetComponent<AudioSource>();
        Assert.True(source.loop);
        Assert.Equal("punky_clipped", source.clip.name);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void LoadingKeepsOnlyObjectsKeptOverTheLoad()
    {
        var master = StartMaster();
        // Only the object passed to DontDestroyOnLoad and the master survive the Settings load.
        // Unity's overloaded == reports a destroyed object as null, hence these null comparisons.
        var kept = new GameObject("kept");
        GameObject.DontDestroyOnLoad(kept);
        var scene = new GameObject("scene");
        Enter(master, MasterState.Settings);
        Assert.True(kept != null);
        Assert.True(scene == null);
        Assert.True(master != null);
    }

    /// <summary>
    /// The navigation options lead to Settings and Playlist; one Step lets PlayBackgroundAudio
    /// start the master's music.
    /// </summary>
    PlayBackgroundAudio Music()
    {
        Navigation(MasterState.Settings, MasterState.Playlist);
        var music = Add<PlayBackgroundAudio>();
        Step();
        return music;
    }

    [Fact]
    public void BackgroundMusicFadesInAndFadesOutBeforeLeaving()
    {
        var master = StartMaster();
        var source = master.audioSource;
        var music = Music();
        Assert.True(source.isPlaying);
        // After one step the volume is between 0.0001 and 0.001. Two seconds later it has only
        // reached 0.015 to 0.03.
        Assert.InRange(source.volume, 0.0001f, 0.001f);
        StepFor(2);
        Assert.InRange(source.volume, 0.015f, 0.03f);

        // Asks for a fade-out before going to Playlist via OptionTwo. Ten steps later the music
        // still plays and the scene is unchanged. Half a second more brings Playlist, stopped
        // music and exactly one navigation log line.
        music.FadeOutStarted = true;
        music.NavigateOption = NavigateOptions.OptionTwo;
        Step(10);
        Assert.True(source.isPlaying);
        Assert.NotEqual("Playlist", Scene);
        StepFor(0.5f);
        Assert.Equal("Playlist", Scene);
        Assert.False(source.isPlaying);
        Assert.Equal(1, EngineHost.Log.Count(l => l == "Navigating to scene: Playlist"));
    }

    [Fact]
    public void NextSceneWithoutFadeLeavesAtOnceAndTheLanguageStateKeepsTheMusic()
    {
        var master = StartMaster();
        var source = master.audioSource;
        var music = Music();
        // NextSceneWithoutFade leaves on the next step and the music keeps playing in the new
        // scene.
        music.NextSceneWithoutFade(NavigateOptions.OptionOne);
        Step();
        Assert.Equal("Settings", Scene);
        Assert.True(source.isPlaying);

        // Once Language has been entered, ReplayMusic does not restart a source that was stopped
        // by hand.
        source.Stop();
        Enter(master, MasterState.Language);
        Enter(master, MasterState.Menu);
        music = Music();
        source.Stop();
        music.ReplayMusic();
        Assert.False(source.isPlaying);
    }
}
