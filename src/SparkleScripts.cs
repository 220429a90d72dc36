/*
 * Sparkle repeats one cycle. It moves to a random point on its root canvas, waits a random delay,
 * then raises alpha and scale to 1.5 and lowers them back to 0. SparkleControl activates every
 * listed sparkle object at Start if sparklesOn is set, and otherwise leaves them as they are.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sparkle : MonoBehaviour
{
    bool isSparkling, timeSet, alphaInc;
    float sparkleLength;
    float sparkleTime;
    float alpha;
    Vector2 canvasSize;
    void Start()
    {
        canvasSize = this.transform.root.gameObject.GetComponent<RectTransform>().sizeDelta;
    }
    void Update()
    {
        if (!isSparkling)
        {
            if (!timeSet)
            {
                timeSet = true;
                // This is a rate, not a duration. At 2.5, rising to 1.5 takes 0.6 s and falling
                // takes another 0.6 s, so larger values give shorter sparkles.
                sparkleLength = UnityEngine.Random.Range(1.5f, 3.5f);
                sparkleTime = Time.time + UnityEngine.Random.Range(0.1f, 2.0f);
                float i = UnityEngine.Random.Range(0f, canvasSize.x);
                float j = UnityEngine.Random.Range(0f, canvasSize.y);
                // Offsetting by half the canvas size turns the random value into a point inside a
                // canvas centred on its origin.
                this.GetComponent<RectTransform>().localPosition = new Vector3(-canvasSize.x / 2 + i, -canvasSize.y / 2 + j, 0);
            }
            else
            {
                if (Time.time > sparkleTime)
                {
                    isSparkling = true;
                    timeSet = false;
                    alphaInc = true;
                }
            }
        }
        else
        {
            if (alphaInc)
            {
                alpha += Time.deltaTime * sparkleLength;
                if (alpha > 1.5f)
                {
                    alphaInc = false;
                    alpha = 1.5f;
                }
            }
            else
            {
                alpha -= Time.deltaTime * sparkleLength;
                if (alpha < 0)
                {
                    isSparkling = false;
                    alpha = 0;
                }
            }
            this.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
            // Scale follows alpha, so the sparkle peaks at 1.5 times its size.
            this.GetComponent<RectTransform>().localScale = new Vector3(alpha, alpha, 1);
        }
    }
}

public class SparkleControl : MonoBehaviour
{
    public bool sparklesOn;
    public List<GameObject> sparkleList;
    
    void Start()
    {
        if (sparklesOn)
        {
            for (int i = 0; i < sparkleList.Count; i++)
            {
                sparkleList[i].SetActive(true);
            }
        }
    }
}
