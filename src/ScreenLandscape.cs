using UnityEngine;

public class ScreenLandscape : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Landscape left selection
        if (Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            // Forces landscape-left at scene start. A fixed orientation stops auto-rotation.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
