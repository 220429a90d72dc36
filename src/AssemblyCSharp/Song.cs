/*
 * Song record with its name, artist, id, playlist order and device id.
 */
using System;
namespace AssemblyCSharp
{
  public class Song
  {
    public string Name { get; set; }
    public string Artist { get; set; }
    public Guid Id { get; set; }

    public int Order { get; set; }

    public string DeviceId { get; set; }

  }
}
