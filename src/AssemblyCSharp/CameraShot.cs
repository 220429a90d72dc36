/*
 * Saves a JPEG snapshot of what a secondary camera sees every 9 seconds while the song plays, and
 * registers each snapshot's GUID with the injected game service. A repeating timer only raises a
 * flag. OnPostRender turns the flag into one capture coroutine, and that coroutine spreads
 * reading, encoding, registering and file writing across many frames.
 */
using System;
using System.Collections;
using AssemblyCSharp;
using UnityEngine;
using Zenject;

namespace AssemblyCSharp
{
	public class CameraShot : MonoBehaviour
	{
		private IGameService _gameService;
		private Boolean _shouldTakeShot;

		private Texture2D _shotTexture;
		private Camera _camera;
		private Vector2 _size;

		//Get message from postscene to stop taking screenshots
		private PerformScene performScene;

		[Inject]
		public void Construct(IGameService gameService)
		{
			_gameService = gameService;
			Debug.Log ("WebCam Created");
		}

		// Use this for initialization
		void Start ()
		{
			performScene = (PerformScene)GameObject.FindObjectOfType (typeof(PerformScene));

			_camera = gameObject.GetComponent<Camera> ();

			// One below the main camera's depth, so this camera renders before the main camera.
			_camera.depth = Camera.main.depth - 1;

			//Find _camera resolution
			_size = new Vector2(_camera.pixelWidth, _camera.pixelHeight);

			//Set camRect equal to found resolution
			_camera.pixelRect = new Rect(0, 0, _size.x, _size.y);

			// This one texture is reused for every shot, sized to the camera's pixel dimensions.
			_shotTexture = new Texture2D((int)_size.x, (int)_size.y);

			InvokeRepeating ("DoTakeShot", 9f, 9f);
		}

		void DoTakeShot ()
		{
			_shouldTakeShot = true;

		}

		void OnPostRender ()
		{
			// No shot is taken once PerformScene reports the song stopped, even if the flag is
			// set.
			if (_shouldTakeShot && !performScene._songStopped) {
				// The coroutine's first part, ReadPixels, runs at once inside this call, so it
				// copies from the render target that is active right after this camera has
				// rendered.
				StartCoroutine(ReadAndEncodePixels());

				_shouldTakeShot = false;
			}
		}

		IEnumerator ReadAndEncodePixels()
		{
			_shotTexture.ReadPixels(new Rect(0, 0, _size.x, _size.y), 0, 0);

			// Each step is separated by 15 frames; a full capture takes about 75 frames after the
			// read.
			for (var i = 0; i < 15; i++)
				yield return null;

			_shotTexture.Apply();

			for (var i = 0; i < 15; i++)
				yield return null;

			var guid = Guid.NewGuid();

			var bytes = _shotTexture.EncodeToJPG();

			for (var i = 0; i < 15; i++)
				yield return null;

			var fileName = FileHelpers.GetJPGImagePath(guid);

			var savePhotoToFile = new SavePhotoToFile ();
			savePhotoToFile.Filename = fileName;
			savePhotoToFile.Bytes = bytes;

			for (var i = 0; i < 15; i++)
				yield return null;

			// The GUID is registered with the game service before the file write is started.
			_gameService.SaveSongShotForActiveRound(guid);

			for (var i = 0; i < 15; i++)
				yield return null;

			savePhotoToFile.Start();
		}
	}
}
