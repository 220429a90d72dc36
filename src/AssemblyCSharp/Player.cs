/*
 * Player record with an id, display name, headshot photo string, order position and selection
 * flag.
 */
using System;

namespace AssemblyCSharp
{
  public class Player
  {
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string HeadshotPhoto { get; set; }
    public int Order { get; set; }
    public bool IsSelected { get; set; }
  }
}
