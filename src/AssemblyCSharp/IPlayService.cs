/*
 * Bundles the player, playlist and game services as settable properties.
 */
namespace AssemblyCSharp
{
	public interface IPlayService
	{
		IPlayersService PlayersService { get; set; }
		IPlaylistService PlaylistService { get; set; }
		IGameService GameService { get; set; }

	}

}
