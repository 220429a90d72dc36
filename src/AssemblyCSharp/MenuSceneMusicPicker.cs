/*
 * Opens the native music picker from the menu. OpenMusic first saves a blank playlist if none with
 * songs exists, then opens the library with OnMusicLibraryClosed as the close callback. If the
 * master script marks the playlist as empty, that callback rechecks the stored playlist. Once it
 * has songs, the flag is cleared and navigation moves on with OptionOne. PlaySong, StopSong and
 * Seek pass straight through to the native player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp {
public class MenuSceneMusicPicker : MonoBehaviour {

    private IPlaylistService _playlistService;
    public GameObject BtnSeekObject;
    MasterScript masterScript;

    private nativeMusicPickerManager _musicManager;

    [Inject]
    public void Construct(IPlaylistService playlistService)
    {
        _playlistService = playlistService;
    }

    void Start () {
		masterScript = (MasterScript)FindObjectOfType (typeof(MasterScript));
        // Created in Start, so OpenMusic relies on Start having run first.
        _musicManager = new nativeMusicPickerManager();
    }

	void Update () {
		
	}

	public void OpenMusic() {
        
        Playlist playlist = _playlistService.Get();
        if (playlist == null || playlist.Songs == null || !playlist.Songs.Any()) {
            Playlist newPlaylist = new Playlist();
            newPlaylist.DevicePlaylistName = string.Empty;
            newPlaylist.Songs = new List<Song>();
            _playlistService.Save(newPlaylist);
        }

        Debug.Log("Opening Music Picker");
		_musicManager.openMusic(new nativeMusicPickerManager.UnityLibraryClosedCallback(OnMusicLibraryClosed));
	}

    private void OnMusicLibraryClosed()
    {
        Debug.Log("Recieved OnMusicLibraryClosed Callback from native app");

        if (masterScript.playlistEmpty)
        {
            CheckPlaylist();

        }

    }


    public void PlaySong() {
        Playlist playlist = _playlistService.Get();
        // Plays only the first song and assumes the playlist holds at least one.
        nativeMusicPlayerManager.playSong(playlist.Songs[0].DeviceId);
    }

    public void StopSong() {
        nativeMusicPlayerManager.stopSong();
    }
    public void Seek() {
        nativeMusicPlayerManager.seek(0.0f);
    }

    private void CheckPlaylist()
    {
        Playlist playlist = _playlistService.Get();
        // The scene moves on only if the user actually picked songs. Cancelling leaves the flag
        // set and stays here.
        if (playlist != null && playlist.Songs.Count > 0)
        {
            masterScript.playlistEmpty = false;
            SceneNavigation scene = (SceneNavigation)FindObjectOfType(typeof(SceneNavigation));
            scene.OptionOne();

        }
    }
}

}
