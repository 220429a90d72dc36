/*
 * Summary of a finished game: the winning player, the other players, and the rounds split into
 * winning and losing lists.
 */
using System.Collections;
using System.Collections.Generic;
namespace AssemblyCSharp
{
  public class WinnersJourney
  {
    public Player WinningPlayer { get; set; }
    public IList<Player> LoosingPlayers { get; set; }
    
    public IList<Round> WinningRounds { get; set; }

    public IList<Round> LoosingRounds { get; set; }
  }
}
