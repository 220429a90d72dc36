/*
 * The app's top-level screens and steps. The enum is int-backed, so values follow declaration
 * order, starting at NoState = 0.
 */
namespace AssemblyCSharp
{
	public enum MasterState : int
	{
		NoState,
		Initialise,
		Menu,
		Settings,
		EditPlayerName,
		StartNewGame,
		ContinueGame,
		SelectPlayer,
		ShowSong,
		Lifeline,
		Perform,
		Score,
		Playlist,
		EndGame,
		Winner,
		WinnersJourney,
		Spin,
		EditPlayerPic,
		ChooseRounds,
		Language,
		ChoosePlayers,
		AcceptPlayerPic
	}
}
