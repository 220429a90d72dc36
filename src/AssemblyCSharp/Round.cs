/*
 * One round of play: its number, the chosen player and song, its status, and its song shots and
 * scores.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AssemblyCSharp
{
  public class Round
  {
    public Guid Id { get; set; }
    public int RoundNo { get; set; }
    public Player PlayerSelected { get; set; }
    public Song Song { get; set; }
    public RoundStatus RoundStatus { get; set; }
    public IList<SongShot> SongShots { get; set; }
    public IList<Score> Scores { get; set; }
  }
}
