/*
 * Declares the playlist service: the base data service for Playlist, with no members of its own.
 */
namespace AssemblyCSharp
{

	public interface IPlaylistService: IBaseDataService<Playlist>
	{
	}
}
