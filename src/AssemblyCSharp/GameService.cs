/*
 * Keeps the stored game and drives rounds, scores and lifelines. Each operation reloads the game
 * from the repository, changes it and saves it back. A new game is built from the players, the
 * playlist, the generated rounds and per-player lifelines. Rounds move from NotStarted to
 * InProgress to Completed. GetActiveGameRound promotes the lowest-numbered NotStarted round
 * whenever none is in progress, so most round operations call it first and then look up the
 * in-progress round. Players and playlist come from their own services and are attached on every
 * Get rather than read from the stored game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GameService : BaseDataService<Game>, IGameService
    {
        /// <summary>
        /// Supplies the players and playlist that Get attaches to every loaded game.
        /// </summary>
        private IPlaylistService _playlistService;
        private IPlayersService _playersService;
        private IRoundService _roundService;
        private ILifelineService _lifelineService;

        public GameService(
            IRepositoryService<Game> repositoryService,
            IPlaylistService playlistService,
            IPlayersService playersService,
            IRoundService roundService,
            ILifelineService lifelineService) 
            : base(repositoryService)
        {
            _playlistService = playlistService;
            _playersService = playersService;
            _roundService = roundService;
            _lifelineService = lifelineService;
        }

        /// <summary>
        /// Loads the stored game and attaches the current players and playlist. When there is no
        /// saved game it returns null, but it still queries both services.
        /// </summary>
        public override Game Get()
        {
            var game = base.Get();

            var players = _playersService.Get();
            var playlist = _playlistService.Get();

            if (game != null)
            {
                game.Players = players;
                game.Playlist = playlist;
            }

            return game;
        }

        /// <summary>
        /// Deletes the previous game's song-shot images while its rounds are still loaded, then
        /// builds and stores the new game.
        /// </summary>
        public Game StartNewGame()
        {
            var players = GetPlayers();
            var playlist = _playlistService.Get();
            var oldGame = Get();
            DeleteHeadshots(oldGame);
            var game = CreateNewGame(playlist, players);
            game.Lifelines = _lifelineService.CreateLifelinesForPlayers(players);
            // Players and playlist are assigned only after Save. Get reattaches them on every
            // load, so the returned game matches what later loads give.
            Save(game);
            game.Players = players;
            game.Playlist = playlist;
            Debug.Log("New Game Started");
            return game;
        }

        /// <summary>
        /// A player's score is the mean, over the rounds they were selected for, of that round's
        /// mean judge score; a player with no rounds scores 0. Example: round means of 4 and 3 give
        /// 3.5. The highest score wins, and a tie is broken by a random pick among the tied
        /// players.
        /// </summary>
        public Score GetWinner()
        {
            var playerScores = new List<Score>();
            // As a side effect this can mark the next NotStarted round InProgress and save the
            // game.
            var game = GetActiveGameRound();
            Score scoreForHighestPlayer = null;
            foreach (var player in game.Players.AllPlayers)
            {
                Debug.Log("Getting score for Player " + player.Name);

                float playerScore = 0;
                var rounds = game.Rounds.Where(x => x.PlayerSelected != null && x.PlayerSelected.Id == player.Id).ToList();
                if (rounds.Any())
                {
                    Debug.Log("Player " + player.Name + " played " + rounds.Count() + " rounds");

                    foreach (var round in rounds)
                    {
                        float roundScore = 0;
                        foreach (var score in round.Scores)
                        {
                            roundScore = roundScore + score.PlayerScore;
                            Debug.Log("Score in round " + round.RoundNo + " for player " + player.Name + " from Judge " + score.Player.Name + " is " + score.PlayerScore);
                        }

                        // Averages over the judges. For example, judge scores 3, 4 and 5 give 12 /
                        // 3 = 4.
                        roundScore = roundScore / round.Scores.Count;
                        Debug.Log("Average Score in Round " + round.RoundNo + " for Player " + player.Name + " is " + roundScore);
                        playerScore = playerScore + roundScore;
                    }
                    playerScore = playerScore / rounds.Count;
                    Debug.Log("Average Score for Player " + player.Name + " is " + playerScore);
                }
                else
                {
                    Debug.Log("Player " + player.Name + " has no rounds, score is 0");
                }
                var score2 = new Score
                {
                    Player = player,
                    PlayerScore = playerScore
                };
                playerScores.Add(score2);
            }
            // The first element after a descending sort holds the maximum score.
            var highestScore = playerScores.OrderByDescending(x => x.PlayerScore).FirstOrDefault().PlayerScore;
            Debug.Log("Highest Score is " + highestScore);
            var winners = playerScores.Where(x => x.PlayerScore == highestScore).ToList();
            if (winners.Count > 1)
            {
                Debug.Log("We have a draw between " + winners.Count + " players");
                foreach (var winner in winners)
                {
                    Debug.Log("Draw Player " + winner.Player.Name + " with a score of " + winner.PlayerScore);
                }
                var rand = new System.Random();
                // The upper bound of Next is exclusive, so the index falls in 0..Count-1 and each
                // tied player is equally likely.
                int randomWinner = rand.Next(0, winners.Count);
                scoreForHighestPlayer = winners[randomWinner];
            }
            else
            {
                Debug.Log("We have a single winner, player " + winners.FirstOrDefault().Player.Name + " with a score of " + winners.FirstOrDefault().PlayerScore);
                scoreForHighestPlayer = winners.FirstOrDefault();
            }
            return scoreForHighestPlayer;

        }

        /// <summary>
        /// Returns the number of the round now in progress, starting the next NotStarted round
        /// first if none is running.
        /// </summary>
        public int StartRound()
        {
            var game = GetActiveGameRound();          
            var round = GetInProgressRound(game);
            return round.RoundNo;
        }

        /// <summary>
        /// Uses base.Get, so players and playlist are not attached. The game is saved even when no
        /// round is in progress.
        /// </summary>
        public void CompleteRound()
        {
            var game = base.Get();
            var currentRound = game.Rounds.FirstOrDefault(x => x.RoundStatus == RoundStatus.InProgress);
            if (currentRound != null)
            {
                currentRound.RoundStatus = RoundStatus.Completed;
                Debug.Log("Set round " + currentRound.RoundNo + " status to complete");
            }
            Save(game);
        }

        /// <summary>
        /// Reads the player list from the players service, not from the stored game.
        /// </summary>
        public Players GetPlayers()
        {
            var players = _playersService.Get();

            foreach (var player in players.AllPlayers)
            {
                Debug.Log(string.Format("Players available in PlayerList Id {0}, name {1}", player.Id, player.Name));
            }

            return players;
        }

        public int GetNumberOfPlayers()
        {
            var game = Get();
            return game.Players.AllPlayers.Count();
        }

        /// <summary>
        /// Looks the player up by Id in the game's own list, so the round stores the game's player
        /// object rather than the argument.
        /// </summary>
        public void SetPlayer(Player player)
        {
            var game = GetActiveGameRound();
            var round = GetInProgressRound(game);

            Debug.Log(string.Format("Set Player to PlayerId {0}, Name {1}", player.Id, player.Name));

            foreach (var p in game.Players.AllPlayers)
            {
                Debug.Log(string.Format("Players available Id {0}, name {1}", p.Id, p.Name));
            }

            round.PlayerSelected = game.Players.AllPlayers.FirstOrDefault(x => x.Id == player.Id);
            Debug.Log("Set Player to " + round.PlayerSelected.Name);
            Save(game);
        }

        public Song GetRoundSong()
        {
            var game = GetActiveGameRound();
            var round = GetInProgressRound(game);
            return round.Song;
        }

        /// <summary>
        /// Returns the lifelines whose owner Id matches the in-progress round's selected player, so
        /// a player must already be selected.
        /// </summary>
        public IList<Lifeline> GetRoundLifelines()
        {
            var game = GetActiveGameRound();
            var round = GetInProgressRound(game);
            var roundLifeLines = game.Lifelines.Where(x => x.Player.Id == round.PlayerSelected.Id).ToList();
            foreach (var roundLifeLine in roundLifeLines)
            {
                Debug.Log(string.Format("Player {0} lifeline used status :{1}", round.PlayerSelected.Name, roundLifeLine.Used));
            }
            return roundLifeLines;
        }

        /// <summary>
        /// Marks the game's copy of the lifeline, found by Id, as used. ActionName then picks the
        /// effect: "Spin again" clears the round's player and "Shuffle song" swaps the song. "Group
        /// song" and any other name change only the used flag.
        /// </summary>
        public void UseLifeline(Lifeline lifeline)
        {
            var game = GetActiveGameRound();
            var gameLifeline = game.Lifelines.FirstOrDefault(x => x.Id == lifeline.Id);
            gameLifeline.Used = true;
            switch (lifeline.ActionName)
            {
                case "Spin again":
                    Debug.Log("Spin again selected, unselecting round player");
                    UnsetPlayer(game);
                    break;
                case "Group song":
                    break;
                case "Shuffle song":
                    ReshuffleSong(game);
                    break;
            }

            Debug.Log(string.Format("Player {0} used Lifeline {1}", gameLifeline.Player.Name, gameLifeline.ActionName));
            Save(game);
        }

        /// <summary>
        /// Replaces the in-progress round's song with one the round service picks from the
        /// playlist; the caller saves.
        /// </summary>
        private void ReshuffleSong(Game game)
        {
            var round = GetInProgressRound(game);
            var newSong = _roundService.ReshuffleSong(round.Song, game.Playlist);
            round.Song = newSong;
        }

        /// <summary>
        /// Saves on its own; UseLifeline saves again afterwards.
        /// </summary>
        private void UnsetPlayer(Game game)
        {
            var round = GetInProgressRound(game);
            Debug.Log(string.Format("Unset Player from PlayerId {0}, Name {1}", round.PlayerSelected.Id, round.PlayerSelected.Name));
            round.PlayerSelected = null;
            Save(game);
        }

        /// <summary>
        /// Removes the selected player's own score entry from the round and saves, so a player does
        /// not judge their own round. Once the entry is gone, later calls find nothing to remove.
        /// Returns the round's live score list.
        /// </summary>
        public IList<Score> GetScores()
        {
            var game = GetActiveGameRound();
            var round = GetInProgressRound(game);
            var activePlayerScore = round.Scores.FirstOrDefault(x => x.Player.Id == round.PlayerSelected.Id);
            if (activePlayerScore != null)
            {
                Debug.Log(string.Format("Removing active player {0} from scoring list", round.PlayerSelected.Name));
                round.Scores.Remove(activePlayerScore);
                Save(game);
            }

            foreach (var score in round.Scores)
            {
                Debug.Log(string.Format("Retrieved score {0} for player {1}", score.PlayerScore, score.Player.Name));
            }

            return round.Scores;
        }

        /// <summary>
        /// Updates the existing entry for the same player Id and never adds one, so the round must
        /// already hold an entry for that player.
        /// </summary>
        public void SaveScore(Score score)
        {          
            var game = GetActiveGameRound();
            var round = GetInProgressRound(game);
            var roundScore = round.Scores.FirstOrDefault(x => x.Player.Id == score.Player.Id);
            roundScore.PlayerScore = score.PlayerScore;
            Debug.Log(string.Format("Saved score of {0} for player {1}", roundScore.PlayerScore, roundScore.Player.Name));
            Save(game);
        }

        /// <summary>
        /// Uses base.Get, so existence is checked without querying the players or playlist
        /// services.
        /// </summary>
        public bool HasSavedGame()
        {
            var game = base.Get();

            if (game == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// True when no round has a status other than Completed; an empty round list also counts as
        /// complete.
        /// </summary>
        public bool IsRoundsComplete()
        {
            Game game = base.Get();
            if (game == null)
            {
                Debug.Log("Game is null in IsRoundsComplete");
            }
            var rounds = game.Rounds.Where(x => x.RoundStatus != RoundStatus.Completed);
            if (rounds == null)
            {
                Debug.Log("No rounds available in IsRoundsComplete");
            }

            foreach(var round in rounds)
            {
                Debug.Log("Round # " + round.RoundNo + " status " + round.RoundStatus);
            }

            var result = !game.Rounds.Any(x => x.RoundStatus != RoundStatus.Completed);
            return result;
        }

		/// <summary>
		/// The new shot's Order is one above the highest existing Order, or 1 for the first shot.
		/// For example, shots with Order 1 and 2 give 3. The shot records the round's currently
		/// selected player.
		/// </summary>
		public void SaveSongShotForActiveRound(Guid id)
		{
			var game = Get();
			var round = GetInProgressRound(game);
			var shots = round.SongShots.OrderByDescending(x => x.Order);
			var nextOrder = 0;

			if (shots.Any())
			{
				nextOrder = shots.FirstOrDefault().Order;
			}
			nextOrder++;

			var songshot = new SongShot
			{
				Id = id,
				RoundId = round.Id,
				Player = round.PlayerSelected,
				Order = nextOrder,
			};

			round.SongShots.Add(songshot);
			Debug.Log(string.Format("Saved SongShot {0} for player {1}", songshot.Id, round.PlayerSelected.Name));
			Save(game);
		}

		/// <summary>
		/// Deletes the JPG file named by each song-shot Id across all rounds; a null game is
		/// skipped.
		/// </summary>
		private void DeleteHeadshots(Game oldGame)
		{
			if (oldGame!=null)
			{
				var headshots = oldGame.Rounds.SelectMany(x => x.SongShots);
				foreach (var headshot in headshots)
				{
                    FileHelpers.DeleteFile(FileHelpers.GetJPGImagePath(headshot.Id));
				}
			}
		}

		/// <summary>
		/// Returns the game, not a round. If no round is in progress, it promotes the
		/// lowest-numbered NotStarted round and saves. When every round is done, the game comes
		/// back unchanged and later lookups of the in-progress round find null.
		/// </summary>
		private Game GetActiveGameRound()
        {
            var game = Get();
            var round = GetInProgressRound(game);

            if (round == null)
            {
                round = game.Rounds.OrderBy(x => x.RoundNo).FirstOrDefault(x => x.RoundStatus == RoundStatus.NotStarted);
                if (round != null)
                {
                    round.RoundStatus = RoundStatus.InProgress;
                    Save(game);
                    Debug.Log("Set round " + round.RoundNo + " status to InProgress");
                }
                else
                {
                    Debug.Log("Next round not found, must be all complete");
                }
            }

            return game;
        }

        /// <summary>
        /// Returns the lowest-numbered InProgress round, or null if there is none.
        /// </summary>
        private Round GetInProgressRound(Game game)
        {
            return game.Rounds.OrderBy(x => x.RoundNo).FirstOrDefault(x => x.RoundStatus == RoundStatus.InProgress);
        }

        /// <summary>
        /// Falls back to Menu when nothing is saved.
        /// </summary>
        public MasterState GetSavedMasterState()
        {
            var saved = base.Get();
            if (saved == null)
            {
                return MasterState.Menu;
            }
            else
            {
                return saved.MasterState;  
            }
        }

        /// <summary>
        /// Takes the round count from Prefs and sets MasterState to StartNewGame; the caller adds
        /// lifelines and saves.
        /// </summary>
        private Game CreateNewGame(Playlist playlist, Players players)
        {
            var game = new Game();

            game.QuantityRounds = Prefs.GetRoundsValue();
            game.Rounds = _roundService.GenerateRounds(game.QuantityRounds, playlist, players);
            game.MasterState = MasterState.StartNewGame;

            return game;
        }

        /// <summary>
        /// Splits players and rounds by whether they belong to the winner. PlayerSelected.Id is
        /// read for every round, so each round needs a selected player here.
        /// </summary>
        public WinnersJourney GetWinnersJourney()
        {
            var game = Get();
            var winnersJourney = new WinnersJourney();
            winnersJourney.WinningPlayer = GetWinner().Player;
            winnersJourney.LoosingPlayers = game.Players.AllPlayers.Where(o => o.Id != winnersJourney.WinningPlayer.Id).ToList();
            winnersJourney.WinningRounds = game.Rounds.Where(o => o.PlayerSelected.Id == winnersJourney.WinningPlayer.Id).ToList();
            winnersJourney.LoosingRounds = game.Rounds.Where(o => o.PlayerSelected.Id != winnersJourney.WinningPlayer.Id).ToList();
            return winnersJourney;
        }
    }
}
