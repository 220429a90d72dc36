/*
 * Captures what this camera renders, one frame at a time, and writes each frame to disk as a
 * numbered PNG. Start slows game time, puts the camera one depth below the main camera and fixes
 * the capture size. After every rendered frame, OnPostRender starts a coroutine that copies the
 * pixels at once and then spreads the remaining work over later frames. That work is applying the
 * texture, encoding it to PNG, building the file name from a shared counter and passing the bytes
 * to SavePhotoToFile.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using System.Collections.Generic;


namespace AssemblyCSharp
{
    public class TakeTransparentShot : MonoBehaviour
    {
        private IGameService _gameService;
        private bool _shouldTakeShot;
        private Texture2D _shotTexture;
        private Camera _camera;
        private Vector2 _size;

        PerformScene performScene;
        /// <summary>
        /// Shared file-name counter. Each coroutine waits the same number of frames before reading
        /// it, so numbers follow capture order.
        /// </summary>
        int guidMaker;

        [Inject]
        public void Construct(IGameService gameService)
        {
            _gameService = gameService;
            Debug.Log("WebCam Created");
        }

        private void Start()
        {
            guidMaker = 0;
            // Game time runs at a tenth of its normal speed, so more frames are rendered, and
            // captured, per second of game time.
            Time.timeScale = 0.1f;
            performScene = (PerformScene)FindObjectOfType(typeof(PerformScene));

            _camera = gameObject.GetComponent<Camera>();

            // One below the main camera's depth, so this camera renders before it.
            _camera.depth = Camera.main.depth - 1;
            // The capture size is read once here, so later changes to the camera's size are not
            // picked up.
            _size = new Vector2(_camera.pixelWidth, _camera.pixelHeight);

            _camera.pixelRect = new Rect(0, 0, _size.x, _size.y);
            _shotTexture = new Texture2D((int)_size.x, (int)_size.y);
        }

        /// <summary>
        /// Runs after each frame this camera renders, so a new capture coroutine starts every frame
        /// and several overlap, each on its own texture.
        /// </summary>
        private void OnPostRender()
        {
            StartCoroutine(ReadAndEncodePixels());
        }

        private IEnumerator ReadAndEncodePixels()
        {
            Texture2D shotTexture = new Texture2D((int)_size.x, (int)_size.y);
            // ReadPixels copies from the active render target, which right after this camera
            // renders holds its frame. It has to run before the first yield, because later frames
            // overwrite that target.
            shotTexture.ReadPixels(new Rect(0, 0, _size.x, _size.y), 0, 0);
            // Each wait of 15 frames spreads the cost of one capture over time.
            for (int i = 0; i < 15; i++) { yield return null; }
            shotTexture.Apply();
            for (int i = 0; i < 15; i++) { yield return null; }
            // The counter is padded to five digits: 42 becomes "Image00042". Values above 99999
            // simply grow longer.
            string filenameString = "Image" + string.Format("{0,5:00000}", guidMaker);
            guidMaker++;
            byte[] bytes = shotTexture.EncodeToPNG();
            // The PNG bytes are already held in their own array, so the texture can be destroyed
            // before the file is written.
            Destroy(shotTexture);
            for (int i = 0; i < 15; i++) { yield return null; }
            string fileName = FileHelpers.GetImagePathNonGuid(filenameString);

            SavePhotoToFile savePhotoToFile = new SavePhotoToFile();
            savePhotoToFile.Filename = fileName;
            savePhotoToFile.Bytes = bytes;
            for (int i = 0; i < 15; i++) { yield return null; }
            savePhotoToFile.Start();
        }
    }
}
