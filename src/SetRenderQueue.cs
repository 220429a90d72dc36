/*
 * Applies renderQueue in Start to the first of these found on the object: a Renderer, an Image or
 * a RawImage. If none is present, nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRenderQueue : MonoBehaviour
{
    public int renderQueue;
    
    void Start()
    {
        Renderer renderer = this.GetComponent<Renderer>();
        if (renderer != null)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // change does not reach other renderers.
            renderer.material.renderQueue = renderQueue;
        }
        else
        {
            Image image = this.GetComponent<Image>();
            if (image != null)
            {
                // A copy, so the shared UI material of other images is untouched.
                image.material = new Material(image.material);
                image.material.renderQueue = renderQueue;
            }
            else
            {
                RawImage rawImage = this.GetComponent<RawImage>();
                if (rawImage != null)
                {
                    rawImage.material = new Material(rawImage.material);
                    rawImage.material.renderQueue = renderQueue;
                }
            }
        }
    }
}
