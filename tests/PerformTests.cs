/*
 * Tests build the Perform scene by hand and run a whole performance by stepping time. The camera
 * feed, effects, timer and buttons are wired onto PerformScene, on top of a saved game whose first
 * round has a singer. SingerChosen must run first, since it prepares that game and enters Perform;
 * OpenPerform then creates the objects the scene works on. LiveEffect, Rate and Round read back
 * the running effect's emission rates and the saved first round. One test lets a long imported
 * song play to its end with filming and rising effects, and the other stops the song early.
 */
using System;
using System.IO;
using System.Threading;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PerformTests : Host
{
    PerformScene _perform;
    CaptureCameraFeed _feed;
    GameObject[] _effects;

    /// <summary>
    /// A game whose first round is in progress with its singer set, as job 12 leaves it.
    /// </summary>
    Game SingerChosen()
    {
        // Starts a game, opens its first round and makes the second player the singer, so the
        // round has a song and a singer when the scene starts.
        var master = StartMaster();
        var games = Resolve<IGameService>();
        var game = games.StartNewGame();
        games.StartRound();
        games.SetPlayer(game.Players.AllPlayers[1]);
        master.EnterState(MasterState.Perform);
        Step();
        return game;
    }

    /// <summary>
    /// An effect prefab: FireWorks with one IncEmission system for each level.
    /// </summary>
    static GameObject Effect(string name)
    {
        // Each level holds one child with a ParticleSystem and IncEmission. Rate reads element 0,
        // so a level counts as active when that child's emission rate is above zero.
        var effect = new GameObject(name);
        var fireworks = effect.AddComponent<FireWorks>();
        fireworks.levelA = new[] { Child(effect, "A", typeof(ParticleSystem), typeof(IncEmission)) };
        fireworks.levelB = new[] { Child(effect, "B", typeof(ParticleSystem), typeof(IncEmission)) };
        fireworks.levelC = new[] { Child(effect, "C", typeof(ParticleSystem), typeof(IncEmission)) };
        EngineHost.MarkPrefab(effect);
        return effect;
    }

    void OpenPerform()
    {
        // The 320 by 180 screen is 16:9. The feed starts at 16 by 16 and the first test expects
        // its y scale to become 9.
        Screen.width = 320;
        Screen.height = 180;
        Navigation(MasterState.Score);
        new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
        var shots = new GameObject("ShotCamera", typeof(Camera));
        Add<CameraShot>(shots);

        _feed = new GameObject("Feed", typeof(MeshRenderer)).AddComponent<CaptureCameraFeed>();
        _feed.transform.localScale = new Vector3(16, 16, 1);
        _effects = Enumerable.Range(0, 4).Select(i => Effect("Effect" + i)).ToArray();
        var background = new GameObject("Background", typeof(MeshRenderer), typeof(Rigidbody), typeof(BGCube));
        EngineHost.MarkPrefab(background);
        var effects = new GameObject("Effects").AddComponent<VideoEffectsControl>();
        effects.effectsCamera = new GameObject("EffectsCamera");
        // The list holds the four effects, five nulls, then the background prefab at index 9. With
        // LastEffect 2 the first test expects a live effect other than Effect2 and a BGCube to
        // appear.
        effects.effectObjects = _effects.Concat(new GameObject[] { null, null, null, null, null, background }).ToList();

        var timer = Ui("Timer", typeof(Image)).AddComponent<PerformTimer>();
        timer.digits = Ui("Digits", typeof(Text));
        timer.stop = new Sprite { name = "stop" };
        _perform = Add<PerformScene>();
        _perform._btnStop = new GameObject("Stop");
        _perform._btnStop.SetActive(false);
        _perform.timer = timer.gameObject;
        _perform.seekButton = new GameObject("Seek");
        _perform.seekImage = Ui("SeekImage", typeof(Image));
        _perform.buttonPressed = new Sprite { name = "pressed" };
        _perform.buttonUnpressed = new Sprite { name = "unpressed" };
        _perform.loadingLogo = Ui("Loading", typeof(Image)).GetComponent<Image>();
        // The logo starts opaque black; its alpha dropping to zero marks the end of the fade-in,
        // and rising again marks the fade-out.
        _perform.loadingLogo.color = new Color(0, 0, 0, 1);
        // With a two-second fade-out, the stop test finds the alpha between 0.3 and 0.7 one second
        // after stopping.
        _perform.fadeOutTime = 2;
        Step();
    }

    FireWorks LiveEffect() { return GameObject.FindObjectOfType<FireWorks>(); }

    /// <summary>
    /// The rateOverTime curve is cast to float, which reads its constant value.
    /// </summary>
    static float Rate(GameObject[] systems) { return (float)systems[0].GetComponent<ParticleSystem>().emission.rateOverTime; }

    /// <summary>
    /// Loads the saved game on every call, so assertions see what the scene has stored.
    /// </summary>
    static Round Round() { return new RepositoryService<Game>().Get().Rounds[0]; }

    [Fact]
    public void ASongIsPerformedFilmedAndEndsByItself()
    {
        // A long wav is written into Music and imported through the picker. The playlist is then
        // cut to that song alone, so the round cannot get another one.
        Directory.CreateDirectory("Music");
        File.WriteAllBytes("Music/long.wav", PlaylistTests.Wav(200));
        new nativeMusicPickerManager().openMusic(() => { });
        var playlist = Resolve<IPlaylistService>().Get();
        playlist.Songs = playlist.Songs.Where(s => s.Name == "long").ToList();
        Resolve<IPlaylistService>().Save(playlist);
        PlayerPrefs.SetInt("LastEffect", 2);
        PlayerPrefs.SetInt("LastBGEffect", 3);
        var game = SingerChosen();
        OpenPerform();

        // The song starts, the feed shows the live WebCamTexture and the timer first shows 2.
        Assert.True(Logged("Playing song " + Round().Song.DeviceId));
        Step();
        Assert.Same(_feed._webCamTexture, _feed.GetComponent<Renderer>().material.mainTexture);
        Assert.Equal(9f, _feed.transform.localScale.y);
        Assert.NotEqual("Effect2", LiveEffect().name);
        Assert.Equal("2", _perform.timer.GetComponent<PerformTimer>().digits.GetComponent<Text>().text);
        // At about 0.6 s only level A emits. The following calls show level B emitting by about 22
        // s and level C by about 42 s.
        StepFor(0.6f);
        Assert.True(Rate(LiveEffect().levelA) > 0);
        Assert.Equal(0f, Rate(LiveEffect().levelB));
        // By about 2.1 s the logo has faded out, the timer shows the stop sprite and the stop
        // button is active.
        StepFor(1.5f);
        Assert.True(_perform.loadingLogo.color.a <= 0);
        Assert.Equal("stop", _perform.timer.GetComponent<Image>().sprite.name);
        Assert.True(_perform._btnStop.activeSelf);

        // By about 4 s the seek button shows. Pressing it jumps ahead so 55 to 65 s remain, and
        // two seconds later button and image are hidden.
        StepFor(2);
        Assert.True(_perform.seekButton.activeSelf);
        _perform.SeekButtonPressed();
        Assert.Equal("pressed", _perform.seekImage.GetComponent<Image>().sprite.name);
        var left = nativeMusicPlayerManager.songDuration() - nativeMusicPlayerManager.songCurrentTime();
        Assert.InRange(left, 55f, 65f);
        StepFor(2);
        Assert.False(_perform.seekButton.activeSelf);
        Assert.False(_perform.seekImage.activeSelf);

        StepFor(16);
        Assert.True(Rate(LiveEffect().levelB) > 0);
        StepFor(20);
        Assert.True(Rate(LiveEffect().levelC) > 0);
        // The background cube ends with an alpha of 0.3 to 0.31, and up to 2000 steps are allowed
        // for the song to end and reach Score.
        Assert.InRange(GameObject.FindObjectOfType<BGCube>().GetComponent<Renderer>().material.color.a, 0.3f, 0.31f);
        Assert.True(EngineHost.StepUntil(() => Scene == "Score", 2000));
        // The performance let the camera go, so the next one can film.
        var next = new WebCamTexture();
        next.Play();
        Assert.True(next.isPlaying);

        // Shots are numbered from 1 in order, five or six of them, all of the singer. The first
        // JPG may appear after the scene changes, so the test waits up to five seconds for a file
        // that decodes.
        var shots = Round().SongShots;
        Assert.Equal(Enumerable.Range(1, shots.Count), shots.Select(s => s.Order));
        Assert.InRange(shots.Count, 5, 6);
        Assert.All(shots, s => Assert.Equal(game.Players.AllPlayers[1].Id, s.Player.Id));
        var photo = FileHelpers.GetJPGImagePath(shots[0].Id);
        Assert.True(SpinWait.SpinUntil(() => File.Exists(photo) && new Texture2D(2, 2).LoadImage(File.ReadAllBytes(photo)), 5000));
    }

    [Fact]
    public void StoppingEndsTheSongWithCheersAndLeaves()
    {
        SingerChosen();
        OpenPerform();
        StepFor(2.5f);
        Assert.True(_perform.seekButton.activeSelf);
        StepFor(2);
        Assert.False(_perform.seekButton.activeSelf);

        var effect = LiveEffect();
        // SongFinished hides the stop button, zeroes the song duration, plays cheers_clipped and
        // cuts level A. The scene stays Perform during the fade and reaches Score within 200
        // steps, destroying the feed.
        _perform.SongFinished();
        Assert.False(_perform._btnStop.activeSelf);
        Assert.Equal(0f, nativeMusicPlayerManager.songDuration());
        var cheers = _perform.GetComponent<AudioSource>();
        Assert.Equal("cheers_clipped", cheers.clip.name);
        Assert.True(cheers.isPlaying);
        Assert.Equal(0f, Rate(effect.levelA));
        StepFor(1);
        Assert.InRange(_perform.loadingLogo.color.a, 0.3f, 0.7f);
        Assert.Equal("Perform", Scene);
        Assert.True(EngineHost.StepUntil(() => Scene == "Score", 200));
        Assert.True(_feed == null);
    }
}
