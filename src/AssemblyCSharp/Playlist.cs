/*
 * IRepo wrapper holding a playlist's device name and songs.
 */
using System.Collections;
using System.Collections.Generic;
namespace AssemblyCSharp
{
  public class Playlist : IRepo
  {
    public string DevicePlaylistName { get; set; }
    public IList<Song> Songs { get; set; }
  }
}
