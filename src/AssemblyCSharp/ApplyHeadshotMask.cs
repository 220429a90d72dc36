/*
 * Builds masked headshot images by drawing a photo through a material into a render texture and
 * copying the result back into a readable texture. The result is saved as a PNG under a fresh GUID
 * path from FileHelpers.GetImagePath and shown on the RawImage object. SaveheadShot2 uses the
 * Headshot2 material and two resource textures, while SaveHeadshot uses the assigned Material and
 * the mesh renderer on Image. The injected game service is only stored and logged.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp
{
	public class ApplyHeadshotMask : MonoBehaviour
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

        public GameObject Image;
        public GameObject RawImage;
        public Texture2D Texture;
        public Material Material;
        public GameObject Camera;
        public GameObject Image2;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SaveheadShot2()
        {
            Texture2D mask = (Texture2D)Resources.Load("Headshots/samplestar");//photograph
            Texture2D cutTex = (Texture2D)Resources.Load("StarHeadshotMask");

            Material mat = Resources.Load<Material>("Headshot2");
            mat.SetTexture("_MainTex", mask);
            mat.SetTexture("_CutTex", cutTex);

            // The render texture is sized to the photo, so a 512 by 256 photo gives a 512 by 256
            // output; the 24 is the number of depth-buffer bits.
            RenderTexture rt = new RenderTexture(mask.width, mask.height, 24, RenderTextureFormat.ARGB32);
            Graphics.Blit(mask, rt, mat);

            Texture2D finalImage = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);

            // Graphics.Blit leaves rt as the active render target, so ReadPixels copies the masked
            // result rather than the screen.
            finalImage.ReadPixels(new Rect(0f, 0f, rt.width, rt.height), 0, 0);
            finalImage.Apply();

            var bytes = finalImage.EncodeToPNG();

            var theGuid = Guid.NewGuid();
            var filename = FileHelpers.GetImagePath(theGuid);

            File.WriteAllBytes(filename, bytes);
            Debug.Log("Written Headshot :" + filename);

            var image = RawImage.GetComponent<RawImage>();
            image.texture = finalImage;

            var image2 = Image2.GetComponent<RawImage>();
            // rt is kept alive because Image2 displays it, unlike SaveHeadshot, which destroys its
            // render texture.
            image2.texture = rt;
        }


        public void SaveHeadshot()
        {
            var mr = Image.GetComponent<MeshRenderer>();
            var oldText = mr.material.mainTexture;
            var oldMats = mr.materials;
            var image = RawImage.GetComponent<RawImage>();


            Texture2D mask = (Texture2D)Resources.Load("boy");//photograph


            mr.material.SetTexture("_MainTex", mask);


            RenderTexture rt = new RenderTexture(mask.width, mask.height, 24);

            Material.SetTexture("_MainTex", mask);
            Graphics.Blit(oldText, rt, Material);

            Texture2D finalImage = new Texture2D(rt.width, rt.height);
            finalImage.ReadPixels(new Rect(0f, 0f, rt.width, rt.height), 0, 0);
            finalImage.Apply();
            // Clearing the active target before destroying rt means no destroyed texture stays
            // bound for later reads.
            RenderTexture.active = null;
            Destroy(rt);



            byte[] bytes = finalImage.EncodeToPNG();

            var theGuid = Guid.NewGuid();
            var filename = FileHelpers.GetImagePath(theGuid);

            File.WriteAllBytes(filename, bytes);

            image.texture = finalImage;
        }

    }
}
