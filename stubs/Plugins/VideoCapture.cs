// Stand-in for the phone's video recorder plugins (Android and iOS) and its photo album: plain
// recorders that write a video file and copy it into PhotoAlbum/ of the working directory.
using System.IO;
using UnityEngine;

public class DroidVideoCapture : MonoBehaviour
{
    public string fileName;
    bool _capturing;

    public void StartCapturing()
    {
        _capturing = true;
        Debug.Log("Capturing video to " + fileName);
    }

    /// <summary>
    /// Writes the video file of the recording.
    /// </summary>
    public void StopCapturing()
    {
        if (!_capturing) return;
        _capturing = false;
        File.WriteAllBytes(fileName, new byte[0]);
        Debug.Log("Video written to " + fileName);
    }
}

public class iVidCapPro : MonoBehaviour
{
    public enum CaptureAudio
    {
        No_Audio,
        Audio,
        Audio_Plus_Mic,
        MIX
    }

    public enum CaptureFramerateLock
    {
        Unlocked,
        Locked,
        NO
    }

    public enum VideoDisposition
    {
        Save_Video_To_Album,
        Save_Video_To_Documents,
        SAVE
    }

    public void BeginRecordingSession(string videoName, int frameWidth, int frameHeight, int targetFrameRate, CaptureAudio captureAudio, CaptureFramerateLock captureFramerateLock)
    {
        Debug.Log("Recording session " + videoName + " begun");
    }

    public int EndRecordingSession(VideoDisposition action, out int framesRecorded)
    {
        framesRecorded = 0;
        return 0;
    }
}

public static class Gallery
{
    /// <summary>
    /// Copies the video into PhotoAlbum/; -1 when the file is missing.
    /// </summary>
    public static int CopyVideoToPhotoAlbum(string path)
    {
        if (!File.Exists(path)) return -1;
        Directory.CreateDirectory("PhotoAlbum");
        File.Copy(path, Path.Combine("PhotoAlbum", Path.GetFileName(path)), true);
        return 0;
    }
}
