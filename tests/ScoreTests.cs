/*
 * ScoreTests builds the score scene with a carousel of star panels for round one's judges; the
 * second player is the singer. It taps stars to check saving, scrolling and the Continue lock.
 * GameRulesTests calls the game service directly to check winner selection, the singer's own score
 * being left out and shot numbering. OpenScore takes counts of players and rounds so the same
 * setup covers the two-judge last round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : Host
{
    ScoreScene _score;
    ScoreCarousel _carousel;
    Game _game;

    void OpenScore(int players = 6, int rounds = 10)
    {
        var master = StartMaster();
        Pictures.Write("PlayerPic");
        var all = Resolve<IPlayersService>().GetAllPlayers();
        // Players from index players onward are deselected, so OpenScore(3, 1) leaves three
        // players, and one singer leaves two judges.
        for (var i = players; i < 6; i++) all.AllPlayers[i].IsSelected = false;
        Resolve<IPlayersService>().Save(all);
        Prefs.SetRoundsValue(rounds.ToString());
        var games = Resolve<IGameService>();
        _game = games.StartNewGame();
        games.StartRound();
        games.SetPlayer(_game.Players.AllPlayers[1]);
        master.EnterState(MasterState.Score);
        Step();

        Navigation(MasterState.Spin, MasterState.EndGame);
        Add<PlayBackgroundAudio>();
        var prefab = new GameObject("ScorePanel", typeof(MeshRenderer), typeof(ScrollUDSelectPanel));
        var panel = prefab.GetComponent<ScrollUDSelectPanel>();
        // Stars 1 to 5 are children carrying their score, and the name text becomes element 5.
        // Tests therefore read starList[5] for the judge and Take(5) for the stars.
        panel.starList = Enumerable.Range(1, 5).Select(n =>
        {
            var star = Child(prefab, "Star" + n, typeof(MeshRenderer), typeof(PlayerScorer));
            star.GetComponent<PlayerScorer>().score = n;
            return star;
        }).ToList();
        panel.starList.Add(Child(prefab, "Name", typeof(MeshRenderer), typeof(TextMesh)));
        EngineHost.MarkPrefab(prefab);
        var drum = new GameObject("Drum", typeof(UISlider));
        _carousel = drum.AddComponent<ScoreCarousel>();
        _carousel.panelPrefab = prefab;
        _carousel.touchBlocker = Child(drum, "Blocker");

        _score = Add<ScoreScene>();
        _score.playerImage = new GameObject("PlayerImage", typeof(MeshRenderer));
        _score.JudgingPanel = new GameObject("Judging");
        Child(_score.JudgingPanel, "Text", typeof(Text));
        _score.Performer = new GameObject("Performer");
        Child(_score.Performer, "Text", typeof(Text));
        _score.unfilledStar = new Texture2D(2, 2) { name = "unfilled" };
        _score.filledStar = new Texture2D(2, 2) { name = "filled" };
        _score.playerName = new GameObject("Name", typeof(Text));
        _score.btnContinue = new GameObject("Continue", typeof(Button), typeof(Image));
        // Continue starts disabled and dimmed to alpha 0.3; turning interactable and white is the
        // unlock the tests check.
        _score.btnContinue.GetComponent<Button>().interactable = false;
        _score.btnContinue.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
        Child(_score.btnContinue, "Text", typeof(Text));
        _score.contButton = _score.btnContinue.GetComponentInChildren<Text>();
        Step();
    }

    ScrollUDSelectPanel[] Panels() { return _carousel.panelList.Select(p => p.GetComponent<ScrollUDSelectPanel>()).ToArray(); }

    /// <summary>
    /// Star n is the element at n - 1.
    /// </summary>
    static void Tap(ScrollUDSelectPanel panel, int star) { panel.starList[star - 1].SendMessage("OnTouch"); }

    static Round Saved() { return new RepositoryService<Game>().Get().Rounds[0]; }

    [Fact]
    public void JudgesScoreTheSingerAndContinueUnlocksOnceAllHaveScored()
    {
        OpenScore();
        // The judges are every player except the singer at index 1, kept in order.
        var judges = _game.Players.AllPlayers.Where((p, i) => i != 1).Select(p => p.Name).ToArray();
        Assert.Equal(judges, Saved().Scores.Select(s => s.Player.Name));
        Assert.Equal(English.JudgesPrompt, _score.JudgingPanel.GetComponentInChildren<Text>().text);
        Assert.Equal(English.PerformerPrompt, _score.Performer.GetComponentInChildren<Text>().text);
        Assert.Equal(English.ContinueButton, _score.contButton.text);
        Assert.Equal(English.PlayerTwo, _score.playerName.GetComponent<Text>().text);
        Assert.NotNull(_score.playerImage.GetComponent<Renderer>().material.mainTexture);
        var panels = Panels();
        // Five judges fill six panels, with the third judge shown twice.
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 4 }.Select(i => judges[i]), panels.Select(p => p.starList[5].GetComponent<TextMesh>().text));

        // Tapping star 3 fills stars 1 to 3 and saves 3 at once.
        Tap(panels[0], 3);
        Assert.Equal(new[] { "filled", "filled", "filled", "unfilled", "unfilled" }, panels[0].starList.Take(5).Select(s => s.GetComponent<Renderer>().material.mainTexture.name));
        Assert.Equal(3f, Saved().Scores[0].PlayerScore);
        Tap(panels[1], 4);
        Tap(panels[2], 5);
        Tap(panels[4], 2);
        // Dragging the held mouse from y 100 to 960 in steps of 43 scrolls the drum. Once it
        // settles, the panels show judges 0, 1, 2, 3, 4, 4.
        Input.mouseButtonHeld = true;
        for (var y = 100; y <= 960; y += 43)
        {
            Input.mousePosition = new Vector3(500, y, 0);
            Step();
        }
        Step();
        Input.mouseButtonHeld = false;
        StepFor(1.1f);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 4 }.Select(i => judges[i]), panels.Select(p => p.starList[5].GetComponent<TextMesh>().text));
        // Re-tapping overwrites 3 with 1. Continue stays locked until judge 4 is scored through
        // panels[5], giving 1, 4, 5, 2, 5.
        Tap(panels[0], 1);
        Assert.Equal(1f, Saved().Scores[0].PlayerScore);
        Assert.False(_score.btnContinue.GetComponent<Button>().interactable);
        Tap(panels[5], 5);
        Assert.True(_score.btnContinue.GetComponent<Button>().interactable);
        Assert.Equal(Color.white, _score.btnContinue.GetComponent<Image>().color);
        Assert.Equal(new[] { 1f, 4f, 5f, 2f, 5f }, Saved().Scores.Select(s => s.PlayerScore));

        // Rounds remain, so completing the scene marks the round done and leads to Spinning after
        // a 0.6 s fade.
        _score.CompleteScene();
        StepFor(0.6f);
        Assert.Equal("Spinning", Scene);
        Assert.Equal(RoundStatus.Completed, Saved().RoundStatus);
    }

    [Fact]
    public void TwoJudgesGetTwoPanelsAndTheLastRoundLeadsToTheEnd()
    {
        // Three players and one round give two panels. Completing that only round leads to
        // EndGame.
        OpenScore(3, 1);
        Assert.Equal(2, Panels().Length);
        Tap(Panels()[0], 2);
        Tap(Panels()[1], 4);
        Assert.True(_score.btnContinue.GetComponent<Button>().interactable);
        _score.CompleteScene();
        StepFor(0.6f);
        Assert.Equal("EndGame", Scene);
    }

    [Fact]
    public void GoToEndGameFadesToOptionTwo()
    {
        OpenScore();
        // The scene is still Score after one step and becomes EndGame after the 0.6 s fade.
        _score.GoToEndGame();
        Step();
        Assert.Equal("Score", Scene);
        StepFor(0.6f);
        Assert.Equal("EndGame", Scene);
    }
}

public class GameRulesTests : Host
{
    IGameService _games;
    Game _game;

    void NewGame(int rounds)
    {
        Prefs.SetRoundsValue(rounds.ToString());
        _games = Resolve<IGameService>();
        _game = _games.StartNewGame();
    }

    /// <summary>
    /// Scores are matched by position to the judges GetScores returns.
    /// </summary>
    void PlayRound(int singer, params float[] scores)
    {
        _games.StartRound();
        _games.SetPlayer(_game.Players.AllPlayers[singer]);
        var judges = _games.GetScores();
        for (var i = 0; i < scores.Length; i++)
            _games.SaveScore(new Score { Player = judges[i].Player, PlayerScore = scores[i] });
        _games.CompleteRound();
    }

    [Fact]
    public void TheWinnerHasTheHighestMeanOfRoundMeans()
    {
        // Each singer's result is the mean of their round means. Player 0 has 3 from (3, 5, 1, 3,
        // 3) and 5, giving 4, and player 2 has 3.9, so player 0 wins with 4.
        NewGame(3);
        PlayRound(0, 3, 5, 1, 3, 3);
        PlayRound(0, 5, 5, 5, 5, 5);
        Assert.False(_games.IsRoundsComplete());
        PlayRound(2, 3.9f, 3.9f, 3.9f, 3.9f, 3.9f);
        Assert.True(_games.IsRoundsComplete());

        var winner = _games.GetWinner();
        Assert.Equal(_game.Players.AllPlayers[0].Id, winner.Player.Id);
        Assert.Equal(4f, winner.PlayerScore);
    }

    [Fact]
    public void ASingersOwnScoreIsRemovedAndShotsAreNumberedInTurn()
    {
        // Making player 3 the singer among six players leaves five judge scores, returned and
        // saved, none of them the singer's.
        NewGame(2);
        _games.StartRound();
        _games.SetPlayer(_game.Players.AllPlayers[3]);
        var scores = _games.GetScores();
        Assert.Equal(5, scores.Count);
        Assert.DoesNotContain(scores, s => s.Player.Id == _game.Players.AllPlayers[3].Id);
        Assert.Equal(5, new RepositoryService<Game>().Get().Rounds[0].Scores.Count);

        // Shots saved in turn keep their ids in order and are numbered 1, 2, 3.
        var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
        foreach (var id in ids) _games.SaveSongShotForActiveRound(id);
        var shots = new RepositoryService<Game>().Get().Rounds[0].SongShots;
        Assert.Equal(ids, shots.Select(s => s.Id));
        Assert.Equal(new[] { 1, 2, 3 }, shots.Select(s => s.Order));
    }
}
