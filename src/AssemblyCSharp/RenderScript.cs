/*
 * Reads a 1024 by 1024 block of the rendered frame into a texture on request. When ShouldTakeShot
 * is set, the next OnPostRender starts a coroutine and clears the flag, so one request runs one
 * read.
 */
using System.Collections;
using UnityEngine;

namespace AssemblyCSharp
{
	public class RenderScript : MonoBehaviour
    {
        public bool ShouldTakeShot;
        private SavePhotoToFile _savePhotoToFile;
        // Use this for initialization
        void Start()
        {
            Debug.Log("render loaded");
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnPostRender()
        {
            if (ShouldTakeShot)
            {
                StartCoroutine(ReadAndEncodePixels());

                ShouldTakeShot = false;
            }
        }

        private IEnumerator ReadAndEncodePixels()
        {
            var startTime = Time.fixedTime;


            Texture2D tex = new Texture2D(1024, 1024);
            // The pixels are read before the first yield, while the frame just drawn is still the
            // target; the two 15-frame waits spread the upload and the destroy across later
            // frames.
            tex.ReadPixels(new Rect(0, 0, 1024, 1024), 0, 0);
            for (int i = 0; i < 15; ++i) yield return null;

            tex.Apply();
            for (int i = 0; i < 15; ++i) yield return null;
            Destroy(tex);



            var finishTime = Time.fixedTime;


            Debug.Log("Time to process ");
        }
    }
}
