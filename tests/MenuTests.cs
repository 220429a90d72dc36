/*
 * Tests of the menu, playlist and settings screens. Each test builds the scene's objects on the
 * fresh engine and container that Host gives, injects the behaviour with Add and steps frames
 * before checking texts, the loaded scene, stored data, files and log lines. The menu tests cover
 * its texts, a gyroscope warning given once, and starting play with or without songs; the playlist
 * tests cover listing, picking music files and playing; the settings test covers the rounds value.
 */
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Host
{
    MenuScene _menu;
    GameObject _play, _playlist;

    void OpenMenu()
    {
        // Options one to three: new game, playlist, language.
        Navigation(MasterState.StartNewGame, MasterState.Playlist, MasterState.Language);
        Add<PlayBackgroundAudio>();
        Add<MenuSceneMusicPicker>();
        _play = new GameObject("BtnPlayGame");
        Child(_play, "Text", typeof(Text));
        _playlist = new GameObject("BtnPlaylist");
        Child(_playlist, "Text", typeof(Text));
        _menu = Add<MenuScene>();
        _menu.BtnPlayGameObject = _play;
        _menu.BtnPlaylistObject = _playlist;
        Step();
    }

    static void StoreEmptyPlaylist()
    {
        new RepositoryService<Playlist>().Save(new Playlist { DevicePlaylistName = string.Empty, Songs = new System.Collections.Generic.List<Song>() });
    }

    [Fact]
    public void MenuShowsItsTextsAndWarnsOnceAboutTheGyroscope()
    {
        var master = StartMaster();
        OpenMenu();
        Assert.Equal(English.PlayGame, _play.GetComponentInChildren<Text>().text);
        Assert.Equal(English.Playlist, _playlist.GetComponentInChildren<Text>().text);
        var warning = "Alert dialog: " + English.GyroWarning + "  [OK]";
        Assert.Equal(1, EngineHost.Log.Count(l => l == warning));

        // Entering Menu again and rebuilding the menu does not repeat the warning.
        master.EnterState(MasterState.Menu);
        Step();
        OpenMenu();
        Assert.Equal(1, EngineHost.Log.Count(l => l == warning));
    }

    [Fact]
    public void PlayWithSongsGoesOn()
    {
        StartMaster();
        OpenMenu();
        _menu.NavigatePlayGame();
        Step();
        Assert.Equal("ChooseGamePlayers", Scene);
    }

    [Fact]
    public void PlayWithAnEmptyPlaylistPicksMusicFirst()
    {
        StartMaster();
        StoreEmptyPlaylist();
        OpenMenu();
        // An empty Music folder yields no song, so the menu stays put.
        Directory.CreateDirectory("Music");
        _menu.NavigatePlayGame();
        Step();
        Assert.Equal("Menu", Scene);
        Assert.False(Logged("Navigating to scene: ChooseGamePlayers"));

        // A 44-byte file is enough: it becomes the single song, named without its extension.
        File.WriteAllBytes("Music/aria.wav", new byte[44]);
        _menu.NavigatePlayGame();
        Step();
        Assert.Equal("ChooseGamePlayers", Scene);
        Assert.Equal("aria", Resolve<IPlaylistService>().Get().Songs.Single().Name);
    }
}

public class PlaylistTests : Host
{
    [Fact]
    public void StoredSongsAreListed()
    {
        StartMaster();
        var songs = Resolve<IPlaylistService>().Get().Songs;
        Add<PlaylistScene>();
        Step();
        // The playlist present after StartMaster holds two songs.
        Assert.True(Logged("Playlist found, listing songs (total 2 songs)"));
        Assert.True(Logged(string.Format("Artist {0}, Song {1}, UniqueId {2}", songs[1].Artist, songs[1].Name, songs[1].DeviceId)));
    }

    [Fact]
    public void AnEmptyPlaylistOpensThePickerAndTheFirstSongPlays()
    {
        var master = StartMaster();
        Application.platform = RuntimePlatform.Android;
        Directory.CreateDirectory("Music");
        // Headers only: their sizes give durations of 120 s and 60 s.
        File.WriteAllBytes("Music/one.wav", Wav(120));
        File.WriteAllBytes("Music/two.wav", Wav(60));
        var scene = Add<PlaylistScene>();
        Step();

        var playlist = new RepositoryService<Playlist>().Get();
        Assert.Equal(new[] { "one", "two" }, playlist.Songs.Select(s => s.Name));
        Assert.Equal(new[] { 1, 2 }, playlist.Songs.Select(s => s.Order));

        scene.PlaySong();
        Step();
        // While the song plays the master's AudioSource is gone.
        Assert.Null(master.GetComponent<AudioSource>());
        StepFor(1);
        Assert.Equal(120f, nativeMusicPlayerManager.songDuration());
        Assert.InRange(nativeMusicPlayerManager.songCurrentTime(), 0.9f, 1.1f);
        // Seek moves to the end of the 120 s song; StopSong then clears the duration.
        scene.Seek();
        Assert.Equal(120f, nativeMusicPlayerManager.songCurrentTime(), 2);
        scene.StopSong();
        Assert.Equal(0f, nativeMusicPlayerManager.songDuration());

        var button = Add<TestNativeManager>();
        Step();
        button.OpenMusic();
        Assert.Equal(4, new RepositoryService<Playlist>().Get().Songs.Count);
    }

    /// <summary>
    /// The header of a silent 8 kHz mono .wav of the given length (the samples are left out).
    /// </summary>
    public static byte[] Wav(int seconds)
    {
        // Sample bytes: 8000 samples a second, 2 bytes each, so 120 s gives 1,920,000.
        var data = seconds * 16000;
        var b = new byte[44];
        System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(b, 0);
        // RIFF size counts all after the first 8 bytes: 36 header bytes plus the data.
        System.BitConverter.GetBytes(36 + data).CopyTo(b, 4);
        System.Text.Encoding.ASCII.GetBytes("WAVEfmt ").CopyTo(b, 8);
        // fmt chunk: 16 bytes long, PCM (1), one channel, 8000 Hz, 16000 bytes a second, 2-byte
        // blocks of 16-bit samples.
        System.BitConverter.GetBytes(16).CopyTo(b, 16);
        System.BitConverter.GetBytes((short)1).CopyTo(b, 20);
        System.BitConverter.GetBytes((short)1).CopyTo(b, 22);
        System.BitConverter.GetBytes(8000).CopyTo(b, 24);
        System.BitConverter.GetBytes(16000).CopyTo(b, 28);
        System.BitConverter.GetBytes((short)2).CopyTo(b, 32);
        System.BitConverter.GetBytes((short)16).CopyTo(b, 34);
        System.Text.Encoding.ASCII.GetBytes("data").CopyTo(b, 36);
        System.BitConverter.GetBytes(data).CopyTo(b, 40);
        return b;
    }
}

public class SettingsTests : Host
{
    InputField OpenSettings()
    {
        var input = new GameObject("RoundInput", typeof(InputField));
        var settings = Add<SettingsScene>();
        settings.RoundInput = input;
        Step();
        return input.GetComponent<InputField>();
    }

    [Fact]
    public void TheRoundCountIsShownAndOnlyANumberAboveZeroIsStored()
    {
        var field = OpenSettings();
        Assert.Equal("10", field.text);
        // "6" is stored; "abc" is no number and 0 is not above zero, so both leave 6.
        field.onEndEdit.Invoke("6");
        field.onEndEdit.Invoke("abc");
        field.onEndEdit.Invoke("0");
        Assert.Equal(6, Prefs.GetRoundsValue());

        // After an engine reset a new settings scene still shows 6.
        EngineHost.Reset();
        Assert.Equal("6", OpenSettings().text);
    }
}
