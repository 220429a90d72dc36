/*
 * Runs the playlist screen. If no stored playlist has songs, Start saves a blank one and opens the
 * native music picker at once; otherwise it logs each stored song. The picker's close callback
 * rechecks the playlist only while the master script flags it as empty, and clears that flag once
 * songs exist, without navigating. PlaySong first has the master script destroy its audio source,
 * then plays the first stored song natively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp {
public class PlaylistScene : MonoBehaviour
{
    private IPlaylistService _playlistService;
    public GameObject BtnSeekObject;
    MasterScript masterScript;

    private nativeMusicPickerManager _musicManager;

    [Inject]
    public void Construct(IPlaylistService playlistService)
    {
        _playlistService = playlistService;
    }

    void Start()
    {
        masterScript = (MasterScript)FindObjectOfType(typeof(MasterScript));
        
        var playlist = _playlistService.Get();
        
        
        // Must exist before OpenMusic, which Start may call just below.
        _musicManager = new nativeMusicPickerManager();

        if (playlist == null || playlist.Songs == null || !playlist.Songs.Any())
        {
            Playlist newPlaylist = new Playlist();
            newPlaylist.DevicePlaylistName = string.Empty;
            newPlaylist.Songs = new List<Song>();
            _playlistService.Save(newPlaylist);
            OpenMusic();

        }
        else
        {
            Debug.Log("Playlist found, listing songs (total " + playlist.Songs.Count + " songs)");

            foreach (var song in playlist.Songs)
            {

                Debug.Log(String.Format("Artist {0}, Song {1}, UniqueId {2}", song.Artist, song.Name, song.DeviceId));
            }


        }
    }

    void Update()
    {

    }

    public void OpenMusic()
    {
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


    public void PlaySong()
    {
        masterScript.DestroyAudioSource();
        Playlist playlist = _playlistService.Get();
        // Assumes the stored playlist holds at least one song.
        nativeMusicPlayerManager.playSong(playlist.Songs[0].DeviceId);
    }

    public void StopSong()
    {
        nativeMusicPlayerManager.stopSong();
    }
    public void Seek()
    {
        nativeMusicPlayerManager.seek(0.0f);
    }

    private void CheckPlaylist()
    {
        Playlist playlist = _playlistService.Get();
        // A null or empty list leaves the flag set, so a later close of the picker rechecks.
        if (playlist != null && playlist.Songs != null && playlist.Songs.Any())
        {
            masterScript.playlistEmpty = false;
        } else
        {
            Debug.Log("Playlist is still null or empty, user must have cancelled");
        }
    }
}

}
