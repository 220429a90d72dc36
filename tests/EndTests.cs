/*
 * Tests of the end-of-game screens: the winner's build-up and reveal, the winners line with its
 * star count, and the winners journey that plays the winner's photos, records a video and saves
 * it. FinishedGame prepares each test alike: it starts the MasterScript, writes the player
 * picture, sets two rounds and plays both through IGameService with their scores and photos. Each
 * test then builds the scene's objects by hand, injects its behaviour with Add, moves time on with
 * Step or StepFor and checks texts, animator values, files and log lines.
 */
using System;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A game whose rounds are all completed and scored: the second player sang the first round and
/// got the given scores with the given number of photos, the fourth sang the second round and got ones.
/// </summary>
public abstract class FinishedGame : Host
{
    protected Game Game;
    /// <summary>
    /// The colours written to the "PlayerPic" file, compared with the star's texture to show that
    /// the winner's picture was loaded.
    /// </summary>
    protected Color32[] Picture;

    /// <summary>
    /// The rounds value "2" is set before StartNewGame to match the two Round calls; player index 1
    /// sings the first round with winnerScores and the photos, index 3 the second with five ones.
    /// </summary>
    protected void FinishGame(float[] winnerScores, int photos)
    {
        StartMaster();
        Picture = Pictures.Write("PlayerPic");
        Prefs.SetRoundsValue("2");
        var games = Resolve<IGameService>();
        Game = games.StartNewGame();
        Round(games, 1, winnerScores, photos);
        Round(games, 3, Enumerable.Repeat(1f, 5).ToArray(), 0);
    }

    void Round(IGameService games, int singer, float[] scores, int photos)
    {
        games.StartRound();
        games.SetPlayer(Game.Players.AllPlayers[singer]);
        var judges = games.GetScores();
        // Scores go to judges in the order GetScores lists them, so scores needs at least as many
        // entries as there are judges.
        for (var i = 0; i < judges.Count; i++) games.SaveScore(new Score { Player = judges[i].Player, PlayerScore = scores[i] });
        for (var i = 0; i < photos; i++)
        {
            // Photo i is a 4x4 JPG filled with red value i, so Shown can tell photos apart by
            // their first pixel: three photos read 0, 1 and 2.
            var id = Guid.NewGuid();
            var photo = new Texture2D(4, 4);
            photo.SetPixels(Enumerable.Repeat((Color)new Color32((byte)i, 0, 0, 255), 16).ToArray());
            File.WriteAllBytes(FileHelpers.GetJPGImagePath(id), photo.EncodeToJPG());
            games.SaveSongShotForActiveRound(id);
        }
        games.CompleteRound();
    }

    /// <summary>
    /// Builds StarHolder (Animator) &gt; Star (PlayerStar) &gt; PlayerPic (MeshRenderer); tests
    /// reach the Animator through GetComponentInParent and the picture through Find("PlayerPic").
    /// </summary>
    protected static PlayerStar Star()
    {
        var holder = new GameObject("StarHolder", typeof(Animator));
        var star = Child(holder, "Star");
        Child(star, "PlayerPic", typeof(MeshRenderer));
        return star.AddComponent<PlayerStar>();
    }

    protected static Color[] StarPixels(PlayerStar star)
    {
        return ((Texture2D)star.transform.Find("PlayerPic").GetComponent<Renderer>().material.mainTexture).GetPixels();
    }
}

public class WinnerTests : FinishedGame
{
    [Fact]
    public void TheWinnerIsRevealedAndTheStarDrops()
    {
        FinishGame(new[] { 5f, 4f, 5f, 4f, 5f }, 0);
        Navigation(MasterState.WinnersJourney);
        var star = Star();
        // WinnerText runs on this object and uses its Text, Animator and AudioSource.
        var message = new GameObject("Message", typeof(Text), typeof(Animator), typeof(AudioSource));
        var winnerText = Add<WinnerText>(message);
        winnerText.AudioEffects = Enumerable.Repeat((AudioClip)Resources.Load("cheers_clipped"), 3).ToArray();
        var end = Add<EndGameScene>();
        end.Star = star;
        end.Message = message.GetComponent<Text>();
        end.Fireworks = new GameObject("Fireworks");
        end.playerName = new GameObject("PlayerName");
        Child(end.playerName, "Text", typeof(Text));
        end.BtnContinueObject = new GameObject("Continue");
        Child(end.BtnContinueObject, "Text", typeof(Text));
        Step();

        Assert.Equal(Picture.Select(c => (Color)c), StarPixels(star));
        Assert.Equal(English.ContinueButton, end.BtnContinueObject.GetComponentInChildren<Text>().text);
        Assert.Contains(end.Message.text, English.WinnersScreenBuildUpsPre);
        Assert.False(end.Fireworks.activeSelf);
        // Each NextText moves the build-up one step: a Pre line, then a Post line, then the
        // winner's name with star animation, cheers and fireworks.
        message.SendMessage("NextText");
        Step();
        Assert.Contains(end.Message.text, English.WinnersScreenBuildUpsPost);
        Assert.False(star.GetComponentInParent<Animator>().GetBool("Start"));
        message.SendMessage("NextText");
        Step();
        Assert.Equal(English.PlayerTwo, end.Message.text);
        Assert.Equal(2, message.GetComponent<Animator>().GetInteger("RevealStyle"));
        Assert.True(star.GetComponentInParent<Animator>().GetBool("Start"));
        Assert.True(message.GetComponent<AudioSource>().isPlaying);
        Assert.True(end.Fireworks.activeSelf);
        // The name label is empty at the reveal; StepFor rounds 0.22 s up to 11 frames of 0.02 s,
        // and by then it shows the winner.
        Assert.Null(end.playerName.GetComponentInChildren<Text>().text);
        StepFor(0.22f);
        Assert.Equal(English.PlayerTwo, end.playerName.GetComponentInChildren<Text>().text);
        // After 4.7 s more the game has navigated to Menu once; 0.2 s later a second navigation
        // line is logged.
        StepFor(4.7f);
        Assert.Equal("Menu", Scene);
        Assert.Equal(1, EngineHost.Log.Count(l => l == "Navigating to scene: Menu"));
        StepFor(0.2f);
        Assert.Equal(2, EngineHost.Log.Count(l => l == "Navigating to scene: Menu"));
    }

    string WinnersLine()
    {
        var text = new GameObject("WinnersName", typeof(Text));
        Add<WinnersScene>().WinnersName = text;
        Step();
        return text.GetComponent<Text>().text;
    }

    [Fact]
    public void TheWinnersLineCountsStars()
    {
        FinishGame(new[] { 4f, 5f, 4f, 5f, 4.5f }, 0);
        // Index 1's scores have mean 22.5 / 5 = 4.5, the figure the line shows; the double space
        // after WITH is part of the expected text.
        Assert.Equal(English.PlayerTwo + " WON WITH  4.5 STARS", WinnersLine());
    }

    [Fact]
    public void OneStarIsSingular()
    {
        FinishGame(new[] { 1f, 1f, 1f, 1f, 1f }, 0);
        var line = WinnersLine();
        // Both rounds score all ones, so only the ending is checked: a count of 1 takes the
        // singular STAR.
        Assert.EndsWith(" WON WITH  1 STAR", line);
    }
}

public class JourneyTests : FinishedGame
{
    WinnersJourneyScene _journey;

    /// <summary>
    /// Builds a Photograph prefab whose Photo child flips, looping music that the fade can lower, a
    /// save button that starts disabled, a transparent black fader and a recorder.
    /// </summary>
    void OpenJourney()
    {
        Navigation(MasterState.Menu);
        var star = Star();
        var photo = new GameObject("Photograph");
        var flip = Child(photo, "Photo", typeof(Animator), typeof(MeshRenderer));
        flip.AddComponent<PhotographFlip>();
        EngineHost.MarkPrefab(photo);
        var scene = new GameObject("Journey", typeof(AudioSource));
        scene.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("punky_clipped");
        scene.GetComponent<AudioSource>().loop = true;
        scene.GetComponent<AudioSource>().Play();
        _journey = Add<WinnersJourneyScene>(scene);
        _journey.PlayerStar = star;
        _journey.Photograph = photo;
        _journey.WinnersName = new GameObject("Name", typeof(Text));
        _journey.winnersText = new GameObject("Title", typeof(Text)).GetComponent<Text>();
        _journey.saveButton = new GameObject("Save", typeof(Button));
        _journey.saveButton.GetComponent<Button>().interactable = false;
        Child(_journey.saveButton, "Text", typeof(Text));
        _journey.BtnContinueObject = new GameObject("Continue");
        Child(_journey.BtnContinueObject, "Text", typeof(Text));
        _journey.fader = new GameObject("Fader", typeof(MeshRenderer));
        _journey.fader.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
        _journey.DroidVideoRecorder = new GameObject("Recorder").AddComponent<DroidVideoCapture>();
        Step();
    }

    static PhotographFlip[] Photos() { return UnityEngine.Object.FindObjectsOfType(typeof(PhotographFlip)).Cast<PhotographFlip>().ToArray(); }

    /// <summary>
    /// The red byte of the first pixel names the photo, as FinishedGame coloured them.
    /// </summary>
    static byte Shown(PhotographFlip photo) { return ((Color32)((Texture2D)photo.GetComponent<Renderer>().material.mainTexture).GetPixels()[0]).r; }

    [Fact]
    public void TheJourneyPlaysTheWinnersPhotosRecordsAndSaves()
    {
        // Three photos of the winner, red 0, 1 and 2, on the Android platform, where a video file
        // is made.
        FinishGame(new[] { 5f, 5f, 5f, 5f, 5f }, 3);
        Application.platform = RuntimePlatform.Android;
        OpenJourney();
        Assert.Equal(English.WinningJourneyTitle, _journey.winnersText.text);
        Assert.Equal(English.WinningJourneySave, _journey.saveButton.GetComponentInChildren<Text>().text);
        Assert.Equal(English.ContinueButton, _journey.BtnContinueObject.GetComponentInChildren<Text>().text);
        Assert.Equal(English.PlayerTwo, _journey.WinnersName.GetComponent<Text>().text);
        Assert.Equal(Picture.Select(c => (Color)c), StarPixels(_journey.PlayerStar));

        Step();
        Assert.Equal(new byte[] { 0 }, Photos().Select(Shown));
        // Each photo stays 20/3 s; StepFor(20f / 3) runs 334 frames, just past the change.
        StepFor(20f / 3);
        Assert.Equal(new byte[] { 1 }, Photos().Select(Shown));
        StepFor(20f / 3);
        Assert.Equal(new byte[] { 2 }, Photos().Select(Shown));
        Assert.False(File.Exists("SpinToSing.mp4"));
        // 7.5 s into the last photo the fader rises and the music fades, while saving stays off
        // until the video file exists a second later.
        StepFor(7.5f);
        Assert.True(_journey.fader.GetComponent<Renderer>().material.color.a > 0);
        Assert.True(_journey.GetComponent<AudioSource>().volume < 1);
        Assert.False(_journey.saveButton.GetComponent<Button>().interactable);
        StepFor(1);
        Assert.True(File.Exists("SpinToSing.mp4"));
        Assert.True(_journey.saveButton.GetComponent<Button>().interactable);
        // The fade has cleared and the photos start over at red 0.
        StepFor(1.1f);
        Assert.Equal(0f, _journey.fader.GetComponent<Renderer>().material.color.a);
        Assert.Equal(new byte[] { 0 }, Photos().Select(Shown));

        _journey.SaveToGallery();
        Step(2);
        Assert.True(File.Exists("PhotoAlbum/SpinToSing.mp4"));
        Assert.True(Logged("Alert dialog: " + English.WinningJourneySaved + "  [OK]"));

        _journey.saveButton.GetComponent<Button>().interactable = false;
        GameObject.FindObjectOfType<MasterScript>().PluginVideoSavedCompletionHandler("done");
        Assert.True(_journey.saveButton.GetComponent<Button>().interactable);
        // Continue deletes the recording and goes to Menu; a completion callback after that is
        // only logged.
        _journey.Continue();
        Step();
        Assert.False(File.Exists("SpinToSing.mp4"));
        Assert.Equal("Menu", Scene);
        GameObject.FindObjectOfType<MasterScript>().PluginVideoSavedCompletionHandler("done");
        Assert.True(Logged("Winners journey scene not active, but video save is complete"));
    }

    [Fact]
    public void ContinueDuringTheFirstPassEndsTheRecording()
    {
        FinishGame(new[] { 5f, 5f, 5f, 5f, 5f }, 3);
        Application.platform = RuntimePlatform.Android;
        OpenJourney();
        // Two seconds in, the first pass is still running; Continue still writes the video before
        // deleting it.
        StepFor(2);
        _journey.Continue();
        Step();
        Assert.True(Logged("Video written to SpinToSing.mp4"));
        Assert.False(File.Exists("SpinToSing.mp4"));
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SavingWithoutAVideoReportsTheError()
    {
        // Seventeen photos without the Android platform: no video exists to save, and only 10
        // photos are shown.
        FinishGame(new[] { 5f, 5f, 5f, 5f, 5f }, 17);
        OpenJourney();
        Step();
        for (var i = 0; i < 10; i++) StepFor(2);
        Assert.True(Logged("number of photos to show = 10"));
        Assert.True(Logged("Photo number 1 = 2") && Logged("Photo number 8 = 16") && Logged("Photo number 9 = 16"));
        _journey.SaveToGallery();
        Step(2);
        Assert.True(Logged("Alert dialog: " + English.WinningJourneySaveError + "  [OK]"));
        Assert.True(_journey.saveButton.activeSelf && _journey.BtnContinueObject.activeSelf);
    }

    [Fact]
    public void AWinnerWithoutPhotosLeavesAtOnce()
    {
        // StartMaster leaves Menu loaded, so the test moves to Settings first; the final Menu
        // check then shows that the journey left at once.
        FinishGame(new[] { 5f, 5f, 5f, 5f, 5f }, 0);
        GameObject.FindObjectOfType<MasterScript>().EnterState(MasterState.Settings);
        Step();
        OpenJourney();
        Assert.Equal("Menu", Scene);
    }
}
