/*
 * Builds file paths inside the Android app's private files directory and reads and writes image
 * files there. GetPath asks the current activity for that directory through JNI. The image-path
 * helpers name files by upper-cased id plus an extension, and the loaders turn those files into
 * Texture2D objects. CopyFile and LoadPNG take full paths, while DeleteFile and
 * BackupAndDeleteFile take names relative to the files directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
namespace AssemblyCSharp
{
  public static class FileHelpers
  {
    /// <summary>
    /// If any JNI call throws, the exception is logged and filesDir stays empty, so the result is
    /// just the bare filename, a relative path.
    /// </summary>
    public static string GetPath(string filename)
    {
      string filesDir = string.Empty;
      try{
        IntPtr ContextClass = AndroidJNI.FindClass("android/content/ContextWrapper");
        IntPtr getFilesDir = AndroidJNIHelper.GetMethodID (ContextClass, "getFilesDir", "()Ljava/io/File;");

        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
          using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
            IntPtr filesDirObject = AndroidJNI.CallObjectMethod(jo.GetRawObject(), getFilesDir, new jvalue[0]);
            IntPtr fileClass = AndroidJNI.FindClass("java/io/File");
            IntPtr getAbsolutePath = AndroidJNIHelper.GetMethodID (fileClass, "getAbsolutePath", "()Ljava/lang/String;");
            filesDir = AndroidJNI.CallStringMethod(filesDirObject, getAbsolutePath, new jvalue[0]);
            // These are JNI local references taken here, so they are released once the path string
            // has been read.
            AndroidJNI.DeleteLocalRef(filesDirObject);
            AndroidJNI.DeleteLocalRef(fileClass);
            AndroidJNI.DeleteLocalRef(ContextClass);
            if(filesDir == null)
            {
              Debug.Log("Using fallback path");
              filesDir = @"/data/data/com.minonia.singtospin/files";
            }
          }
        }
      }
      catch(Exception e){
        Debug.Log(e.ToString());
      }
      
      return Path.Combine(filesDir, filename);
    }

    public static string GetImagePath(Guid filename)
    {
      // A Guid formats in lower-case hex, so upper-casing makes the name case-stable; for example
      // ab12…ef becomes AB12…EF.png.
      var result = GetPath(filename.ToString().ToUpper() + ".png");
      return result;
    }

    public static string GetImagePathNonGuid(string filename)
    {
      var result = GetPath(filename.ToString().ToUpper() + ".png");
      return result;
    }

    public static string GetJPGImagePath(Guid filename)
    {
      var result = GetPath(filename.ToString().ToUpper() + ".jpg");
      return result;
    }

    public static string GetT2DImagePath(Guid filename)
    {
      var result = GetPath(filename.ToString().ToUpper() + ".t2D");
      return result;
    }

    public static string GetT2DImagePath(string filename)
    {
      var result = GetPath(filename.ToString().ToUpper() + ".t2D");
      return result;
    }

    /// <summary>
    /// A missing source is silently ignored. File.Copy without overwrite throws if dest already
    /// exists.
    /// </summary>
    public static void CopyFile(string source, string dest)
    {
      if(File.Exists(source))
      {
        File.Copy(source, dest);
      }
    }

    public static void DeleteFile(string filename)
    {
      if(File.Exists(GetPath(filename)))
      {
        File.Delete(GetPath(filename));
      }
    }

    /// <summary>
    /// Renames by copying: name.ext ends up as name.bak and the original is removed. Any old .bak
    /// is deleted first, because File.Copy would throw on an existing target.
    /// </summary>
    public static void BackupAndDeleteFile(string filename)
    {
       var path = GetPath(filename);

        if (File.Exists(path))
        {
            // Remove any existing .bak
            string backupPath = Path.ChangeExtension(path, "bak");
            if (File.Exists(backupPath))
            {
                File.Delete(backupPath);
            }
            
            // Make the backup copy
            File.Copy(path, backupPath);
            // Delete the original file
            File.Delete(path);

        }
    }

    /// <summary>
    /// Load a PNG or JPG image from disk to a Texture2D
    /// </summary>
    /// <param name="filePath">Path to load image from</param>
    /// <returns></returns>
    public static Texture2D LoadPNG(string filePath)
    {
      // Returns null when the file does not exist, so callers must check the result.
      Texture2D tex = null;
      byte[] fileData;

      if (File.Exists(filePath))
      {
        fileData = File.ReadAllBytes(filePath);
        
        // The 2x2 size is only a placeholder; LoadImage decodes PNG or JPG bytes and resizes the
        // texture to the real image.
        tex = new Texture2D(2, 2);
        tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
      }

      return tex;
    }

    /// <summary>
    /// The result array matches the order of imageIds. A missing file leaves null in its slot. With
    /// png false, the .jpg path is used.
    /// </summary>
    public static Texture2D[] LoadImagesForIds(IList<Guid> imageIds, bool png = false)
    {
      var playerImagePaths = new Texture2D[imageIds.Count];
      var j = 0;
      foreach (var imageId in imageIds)
      {
        var playerImagePath = png ? FileHelpers.GetImagePath(imageId) : FileHelpers.GetJPGImagePath(imageId);
        playerImagePaths[j] = FileHelpers.LoadPNG(playerImagePath);
        j        ++;
      }
      return playerImagePaths;
    }

    /// <summary>
    /// This is the single-id form of LoadImagesForIds, with the same null-on-missing result and the
    /// same png/jpg choice.
    /// </summary>
    public static Texture2D LoadImageForId(Guid imageId, bool png = false)
    {
      var playerImagePath = png ? FileHelpers.GetImagePath(imageId) : FileHelpers.GetJPGImagePath(imageId);
      var load = FileHelpers.LoadPNG(playerImagePath);
      return load;
    }
  }
}
