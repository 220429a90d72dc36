/*
 * Lifeline record that ties a named action to a player and marks whether it has been used.
 */
using System;
namespace AssemblyCSharp
{
  public class Lifeline
  {
    public Guid Id { get; set; }
    public Player Player { get; set; }
    public string ActionName { get; set; }
    public bool Used { get; set; }
  }
}
