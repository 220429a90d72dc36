/*
 * Saves the camera's rendered frame as a PNG on request. Setting ShouldTakeShot makes the next
 * OnPostRender read the frame, write it to a fresh GUID path from FileHelpers.GetImagePath and
 * clear the flag, so each request gives one file. The script must sit on the camera's game object,
 * because Start caches that Camera component.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp
{
	public class NewHeadshotMask : MonoBehaviour
    {
        private IGameService _gameService;

        [Inject]
        public void Construct(IGameService gameService)
        {
            _gameService = gameService;

            if (_gameService == null)
            {
                Debug.Log("Game service is null");
            }
            else
            {
                Debug.Log("Game service constructed");
            }

        }

        Camera _camera;

        public GameObject HeadshotMaterial;
        public bool ShouldTakeShot;

        // Use this for initialization
        void Start()
        {
            _camera = gameObject.GetComponent<Camera>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnPostRender()
        {
            if (this.ShouldTakeShot)
            {
                Texture2D finalImage = new Texture2D(_camera.pixelWidth, _camera.pixelHeight);
                // In OnPostRender the camera's output is the active target, so this copies the
                // full pixel area the camera has just drawn.
                finalImage.ReadPixels(new Rect(0f, 0f, _camera.pixelWidth, _camera.pixelHeight), 0, 0);

                finalImage.Apply();



                byte[] bytes = finalImage.EncodeToPNG();
                Destroy(finalImage);

                var theGuid = Guid.NewGuid();
                var filename = FileHelpers.GetImagePath(theGuid);

                File.WriteAllBytes(filename, bytes);
                Debug.Log("Written Photo :" + filename);

                ShouldTakeShot = false;
            }
        }

    }
}
