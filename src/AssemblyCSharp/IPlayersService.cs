/*
 * Players persistence contract, with an extra call that returns all players.
 */
namespace AssemblyCSharp
{

	public interface IPlayersService: IBaseDataService<Players>
	{
		Players GetAllPlayers();
	}
}
