/*
 * Shows a front-facing webcam feed in a RawImage and turns it into a square 1024-pixel player
 * picture. Start opens the camera and settles which KeepPlayerInfo carries data to the next scene.
 * If an EditPlayerScene exists, its playerNoToEdit is copied over and that scene object is
 * destroyed. Update sizes and flips the image once real frames arrive. SaveheadShot crops the
 * picture, stores it on KeepPlayerInfo, releases the camera and asks KeepPlayerInfo to move on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace AssemblyCSharp
{
	public class CaptureCameraFeedPlayerPics : MonoBehaviour
	{
		private WebCamTexture _webCamTexture;
		private RawImage _rawImage;

		private Texture2D finalText;

		private KeepPlayerInfo keepPlayer;

		public GameObject keepPlayerObject;

		bool webCamIsInit = false;
		bool scaleSet;

		bool orientRight;

		private RectTransform rect;

		// Use this for initialization
		void Start () 
		{
			FindWebCam ();

			_rawImage = GetComponent<RawImage>();
			rect = GetComponent<RectTransform>();

			EditPlayerScene editPlayer = (EditPlayerScene)GameObject.FindObjectOfType (typeof(EditPlayerScene));

			//if moving to song select, reference keeper script just to move to next scene
			//it wont be destroyed
			if (editPlayer != null) {
				keepPlayer = (KeepPlayerInfo)GameObject.FindObjectOfType (typeof(KeepPlayerInfo));
				keepPlayer.playerNoToEdit = editPlayer.playerNoToEdit;

				Destroy (editPlayer.gameObject);
			} else {
				// With no player being edited, the kept-info object set in the Inspector is
				// removed.
				Destroy (keepPlayerObject);
			}
		}

		void FindWebCam()
		{
			WebCamDevice[] devices = WebCamTexture.devices;
			// If several devices are front-facing, the last one in the list wins; with none, the
			// default device is used.
			for (var i = 0; i < devices.Length; i++) {
				if (devices [i].isFrontFacing) {
					_webCamTexture = new WebCamTexture (devices [i].name);
				}
			}
			if (_webCamTexture == null) {
				_webCamTexture = new WebCamTexture ();
			}

			_webCamTexture.Play ();
		}

		// Update is called once per frame
		void Update () 
		{
			// A width above 100 is taken as the sign that the feed is delivering frames. Once
			// webCamIsInit is set, this test no longer reads the texture, which SaveheadShot later
			// sets to null.
			if (!webCamIsInit && _webCamTexture.width > 100) {

				float ratio =  (float)_webCamTexture.height / (float)_webCamTexture.width;

				Debug.Log ("width: " + _webCamTexture.width);
				Debug.Log ("height: " + _webCamTexture.height);
				Debug.Log ("ratio: " + ratio);

				// Keeps the width and sets the height from the feed's aspect. For example,
				// 1280×720 gives a ratio of 0.5625, so an 800-wide rect becomes 450 high.
				Vector2 newSize = new Vector2(rect.sizeDelta.x, rect.sizeDelta.x * ratio);

				rect.sizeDelta = newSize;

				scaleSet = true;
				_rawImage.texture = _webCamTexture;
				webCamIsInit = true;
			}

			if (scaleSet) {
				// LandscapeRight mirrors the image vertically; other orientations apart from
				// LandscapeLeft keep the last scale.
				if (Screen.orientation == ScreenOrientation.LandscapeRight) {
					rect.localScale = new Vector3(1, -1, 1);
				} else if(Screen.orientation == ScreenOrientation.LandscapeLeft) {
					rect.localScale = new Vector3(1, 1, 1);
				}
			}
		}

		public void SaveheadShot()
		{
			Texture tex = _rawImage.texture;

			//get projected aspect ratio depending on orientation
			float projectedAspectRatio = (float)tex.width / (float)tex.height;

			//create render texture
			int newWidth = Mathf.RoundToInt(1024 * projectedAspectRatio);

			RenderTexture rend = new RenderTexture (newWidth, 1024, 24, RenderTextureFormat.ARGB32);
			// Blit leaves rend as the active render target, which ReadPixels then reads from.
			Graphics.Blit (tex, rend);

			Texture2D combinedTex = new Texture2D(rend.width, rend.height, TextureFormat.ARGB32, false);
			combinedTex.ReadPixels(new Rect(0, 0, rend.width, rend.height), 0, 0);
			combinedTex.Apply();

			finalText = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);

			// Takes the centred 1024 square; for 1820 wide, the left offset is (1820 − 1024) / 2 =
			// 398.
			Color[] pix = combinedTex.GetPixels((newWidth - 1024) / 2, 0, 1024, 1024);
			RenderTexture.active = null;
			Destroy (rend);
			Destroy (combinedTex);
			finalText.SetPixels(pix);
			finalText.Apply();

			if (keepPlayer == null) {
				keepPlayer = (KeepPlayerInfo)GameObject.FindObjectOfType (typeof(KeepPlayerInfo));
			}

			keepPlayer.playerPic = finalText;

			// The feed is stopped and dropped only after the picture has been copied, since the
			// copy reads the texture.
			StartCoroutine (crCamTextStop ());

			if(!_webCamTexture.isPlaying)
			{
				Debug.Log ("web cam text has stopped!");
			}

			StartCoroutine (crCamTextNull ());

			if (_webCamTexture == null) {
				Debug.Log ("web cam text is null!");
			}

			// The picture is on KeepPlayerInfo and the feed is released before the scene change is
			// requested.
			keepPlayer.NextScene (this.gameObject);
		}

		IEnumerator crCamTextStop()
		{
			_webCamTexture.Stop ();

			yield return !_webCamTexture.isPlaying;
		}

		IEnumerator crCamTextNull()
		{
			_webCamTexture = null;

			yield return _webCamTexture == null;
		}
	}
}
