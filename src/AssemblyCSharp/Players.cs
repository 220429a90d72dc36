/*
 * IRepo wrapper holding the full list of players.
 */
using System.Collections;
using System.Collections.Generic;

namespace AssemblyCSharp
{
  public class Players : IRepo
  {
    public IList<Player> AllPlayers { get; set; }
  }
}
