/*
 * Contract that builds the list of lifelines for a given set of players.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{

  public interface ILifelineService
  {
    IList<Lifeline> CreateLifelinesForPlayers(Players players);
  }

}
