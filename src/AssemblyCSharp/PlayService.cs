/*
 * Bundles the players, playlist and game services passed to its constructor into settable
 * properties, with no behaviour of its own.
 */
namespace AssemblyCSharp
{
	public class PlayService : IPlayService
	{
		public PlayService(IPlayersService playersService, IPlaylistService playlistService, IGameService gameService)
		{
			this.PlayersService = playersService;
			this.PlaylistService = playlistService;
			this.GameService = gameService;
		}

		public IPlayersService PlayersService { get; set; }
		public IPlaylistService PlaylistService { get; set; }
		public IGameService GameService { get; set; }

	}
}
