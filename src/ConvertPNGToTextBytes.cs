/*
 * On the first launch only, as recorded by a PlayerPrefs key, this copies an assigned texture into
 * a 1024×1024 ARGB32 texture and writes its raw pixel bytes to the PlayerPic path. The object then
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.IO;
using AssemblyCSharp;

public class ConvertPNGToTextBytes : MonoBehaviour 
{
	public Texture2D textToConvert;

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad (this.gameObject);

		if (!PlayerPrefs.HasKey ("PlayerPicSaved")) {
			// The key is saved before the file is written, so a failed write is not retried on a
			// later launch.
			PlayerPrefs.SetInt ("PlayerPicSaved", 1);
			PlayerPrefs.Save ();

			//write player pic
			RenderTexture rend = new RenderTexture (1024, 1024, 24, RenderTextureFormat.ARGB32);
			Graphics.Blit (textToConvert, rend);

			Texture2D finalText = new Texture2D(rend.width, rend.height, TextureFormat.ARGB32, false);
			finalText.ReadPixels(new Rect(0, 0, rend.width, rend.height), 0, 0);
			finalText.Apply();

			// Raw, unencoded pixels: 1024 × 1024 × 4 = 4,194,304 bytes. Reading them back requires
			// the same size and format.
			byte[] bytes = finalText.GetRawTextureData();
			RenderTexture.active = null;
			Destroy (rend);
			Destroy (finalText);

			string path = FileHelpers.GetT2DImagePath ("PlayerPic");
			File.WriteAllBytes (path, bytes);

			Debug.Log ("Written player pic");
		}

		Destroy (this.gameObject);
	}
}
