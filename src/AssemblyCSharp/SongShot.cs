/*
 * Song-shot record that links a player and an order position to a round by RoundId.
 */
using System;

namespace AssemblyCSharp
{
  public class SongShot
  {
    public Guid Id { get; set; }
    public Guid RoundId { get; set; }
    public Player Player { get; set; }
    public int Order { get; set; }
  }
}
