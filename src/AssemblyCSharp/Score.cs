namespace AssemblyCSharp
{
  /// <summary>
  /// One player's score for a round, held as a float.
  /// </summary>
  public class Score
  {
    public Player Player { get; set; }
    public float PlayerScore { get; set; }
  }
}
