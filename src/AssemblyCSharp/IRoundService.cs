/*
 * Contract to build rounds from a playlist and players, and to pick a replacement song other than
 * a given one.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IRoundService
	{
		IList<Round> GenerateRounds(int quantity, Playlist playlist, Players players);
		Song ReshuffleSong(Song songNotToInclude, Playlist playlist);
	}
}
