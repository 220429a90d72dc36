/*
 * Game-session contract built on Game persistence. It covers starting or resuming a game, running
 * rounds, and managing players, songs, lifelines and scores, then reporting the winner and the
 * winner's journey.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IGameService: IBaseDataService <Game>
	{
		Game StartNewGame();
		bool HasSavedGame();
		MasterState GetSavedMasterState();
		bool IsRoundsComplete();

		// AKA Start Round
		int StartRound();
		void CompleteRound();

		Players GetPlayers();
		int GetNumberOfPlayers();
		void SetPlayer(Player player);
		Song GetRoundSong();
		
		IList<Lifeline> GetRoundLifelines();
		void UseLifeline(Lifeline Lifeline);


		IList<Score> GetScores();
		void SaveSongShotForActiveRound(Guid id);
		void SaveScore(Score score);

		Score GetWinner();

		WinnersJourney GetWinnersJourney();
	}
}
