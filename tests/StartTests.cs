/*
 * Checks start-up and persistence. The first scene writes a player picture from a 1024 by 1024
 * texture and then opens the menu. After the file is deleted and the host and container are reset,
 * a second start neither logs nor rewrites it. The container resolves every listed binding and
 * makes six selected default players. A repository returns null for a missing file and keeps the
 * previous save in a .bak file.
 */
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class StartTests : Host
{
    /// <summary>
    /// Adds the converter with a blank 1024 by 1024 texture before StartMaster, then runs one Step.
    /// </summary>
    void StartFirstScene()
    {
        var convert = Add<ConvertPNGToTextBytes>();
        convert.textToConvert = new Texture2D(1024, 1024);
        StartMaster();
        Step();
    }

    [Fact]
    public void FirstSceneWritesThePlayerPictureOnceAndLoadsTheMenu()
    {
        StartFirstScene();

        Assert.True(Logged("IOC Container Bindings Installed"));
        Assert.True(Logged("Written player pic"));
        Assert.True(Logged("Navigating to scene: Menu"));
        Assert.Equal("Menu", Scene);
        // 4194304 is 1024 × 1024 × 4, four bytes per pixel for the texture given to the converter.
        // The converter object is gone after it runs.
        Assert.Equal(4194304, new FileInfo("PLAYERPIC.t2D").Length);
        Assert.Null(GameObject.FindObjectOfType(typeof(ConvertPNGToTextBytes)));

        // Deleting the file and resetting the host and container gives a second start with no
        // picture on disk.
        File.Delete("PLAYERPIC.t2D");
        EngineHost.Reset();
        NewContainer();
        StartFirstScene();
        Assert.Equal("Menu", Scene);
        Assert.False(Logged("Written player pic"));
        Assert.False(File.Exists("PLAYERPIC.t2D"));
    }

    [Fact]
    public void EveryBindingResolvesAndTheDefaultPlayersAreMadeAndSaved()
    {
        // Each call must succeed for its binding to count as installed.
        Resolve<IRepositoryService<Players>>();
        Resolve<IRepositoryService<Playlist>>();
        Resolve<IRepositoryService<Game>>();
        Resolve<ISongShotService>();
        Resolve<IRoundService>();
        Resolve<ILifelineService>();
        Assert.NotNull(Resolve<IPlayService>().GameService);

        var players = Resolve<IPlayersService>().Get();

        var language = Resolve<ILanguageService>().Language;
        Assert.Equal(new[] { language.PlayerOne, language.PlayerTwo, language.PlayerThree, language.PlayerFour, language.PlayerFive, language.PlayerSix },
            players.AllPlayers.Select(p => p.Name));
        Assert.Equal("PLAYER 1", language.PlayerOne);
        Assert.All(players.AllPlayers, p => Assert.True(p.IsSelected));
        // The six players are also saved, as a fresh repository reads them back.
        Assert.Equal(6, new RepositoryService<Players>().Get().AllPlayers.Count);
    }

    [Fact]
    public void TheRepositoryKeepsABackupAndAMissingFileReadsAsNothing()
    {
        // A missing file reads as null. After two saves and a Save(null), Get still returns
        // "second", and the backup holds "first".
        var repository = new RepositoryService<Playlist>();
        Assert.Null(repository.Get());
        repository.Save(new Playlist { DevicePlaylistName = "first" });
        repository.Save(new Playlist { DevicePlaylistName = "second" });
        repository.Save(null);
        Assert.Equal("second", repository.Get().DevicePlaylistName);
        Assert.Contains("first", File.ReadAllText("Playlist.bak"));
    }
}
