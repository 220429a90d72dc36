// Stand-in for the phone's native audio, music picker and music player plugins. The phone's music
// library is the folder Music/ of the working directory; songs play on the stand-in clock.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

public static class nativeAudioManager
{
    public static void setAudioOutput()
    {
        Debug.Log("Audio output set to speaker");
    }
}

public class nativeMusicPickerManager
{
    public delegate void UnityLibraryClosedCallback();

    /// <summary>
    /// Adds every file of Music/ to the stored playlist (Playlist.json, as the game's repository
    /// reads it), then closes the picker. An empty or missing folder adds nothing.
    /// </summary>
    public void openMusic(UnityLibraryClosedCallback callback)
    {
        var files = Directory.Exists("Music") ? Directory.GetFiles("Music").OrderBy(f => f).ToArray() : new string[0];
        if (files.Any())
        {
            var playlist = File.Exists("Playlist.json") ? JsonNode.Parse(File.ReadAllText("Playlist.json")).AsObject() : new JsonObject { ["DevicePlaylistName"] = string.Empty };
            var songs = playlist["Songs"] as JsonArray;
            if (songs == null) playlist["Songs"] = songs = new JsonArray();
            foreach (var file in files)
                songs.Add(new JsonObject
                {
                    ["Name"] = Path.GetFileNameWithoutExtension(file),
                    ["Artist"] = "Unknown",
                    ["Id"] = Guid.NewGuid().ToString(),
                    ["Order"] = songs.Count + 1,
                    ["DeviceId"] = Path.GetFullPath(file)
                });
            File.WriteAllText("Playlist.json", playlist.ToJsonString());
        }
        callback();
    }
}

public static class nativeMusicPlayerManager
{
    static string _song;
    static float _startedAt;
    static float _duration;

    public static void playSong(string deviceId)
    {
        _song = deviceId;
        _startedAt = Time.time;
        _duration = File.Exists(deviceId ?? string.Empty) && deviceId.EndsWith(".wav", StringComparison.OrdinalIgnoreCase)
            ? Resources.WavLength(File.ReadAllBytes(deviceId))
            : 0f;
        Debug.Log("Playing song " + deviceId);
    }

    public static void stopSong()
    {
        _song = null;
        Debug.Log("Song stopped");
    }

    public static float songDuration()
    {
        return _song == null ? 0f : _duration;
    }

    public static float songCurrentTime()
    {
        return _song == null ? 0f : Math.Min(Time.time - _startedAt, _duration);
    }

    /// <summary>
    /// Moves the song on so that the given seconds are left.
    /// </summary>
    public static void seek(float secondsLeft)
    {
        if (_song != null) _startedAt = Time.time - Math.Max(0f, _duration - secondsLeft);
    }

    /// <summary>
    /// True while at least one second more than the given seconds is left: a seek must skip something.
    /// </summary>
    public static bool canSeek(float secondsLeft)
    {
        return _song != null && _duration - songCurrentTime() >= secondsLeft + 1f;
    }
}
