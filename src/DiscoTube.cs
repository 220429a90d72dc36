/*
 * Fades a child renderer's material in and out while scrolling its texture sideways each frame.
 * BeginEffect targets the first child's renderer and starts fading in, and EndEffect fades it out
 * and then destroys the object.
 */
using UnityEngine;

public class DiscoTube : MonoBehaviour
{
    private Renderer rend;
    public bool rotate;
    private bool fadeIn = false;
    private bool fadeOut = false;
    private bool destroy = false;
    private float fadeTime = 0;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(rotate == true)
        {
            // Scrolls one full texture width per second of game time.
            rend.material.mainTextureOffset = new Vector2(rend.material.mainTextureOffset.x + Time.deltaTime, 0); 
        }

        if(fadeIn == true && fadeOut == false)
        {
            // Fade-in ignores the fade argument and rises one alpha unit per second, so reaching
            // 0.5 takes about half a second.
            if(rend.material.color.a < 0.5f)
            {
                rend.material.color = new Color(1, 1, 1, rend.material.color.a + Time.deltaTime);
            }
            else
            {
                fadeIn = false;
            }
              
        }

        if(fadeOut == true && fadeIn == false)
        {
            if(rend.material.color.a > 0)
            {
                // With fadeTime 2, alpha falls from 0.5 to zero in about 0.25 seconds.
                rend.material.color = new Color(1, 1, 1, rend.material.color.a - Time.deltaTime * fadeTime);
            }
            else
            {
                fadeOut = false;
                if(destroy == true)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    public void BeginEffect(float fade)
    {
        fadeTime = fade;
        // Replaces the renderer cached in Start, so later fading and scrolling act on the child.
        rend = transform.GetChild(0).GetComponent<Renderer>();
        fadeIn = true;
        rotate = true;
    }

    public void EndEffect()
    {
        fadeOut = true;
        // Clearing fadeIn lets fade-out start even mid fade-in.
        fadeIn = false;
        destroy = true;
    }
}
