/*
 * Finds the scene's FlexibleCylinder and asks it for six panels, passing six minus the player
 * count as its second argument and panelPrefab as the panel to build.
 */
using UnityEngine;

public class ScoreCylinder : MonoBehaviour
{
    public GameObject panelPrefab;
    FlexibleCylinder flexibleCylinder;
    void Start()
    {
        
    }

    public void BuildCylinder(string[] playerNames)
    {
        flexibleCylinder = (FlexibleCylinder)FindObjectOfType(typeof(FlexibleCylinder));
        flexibleCylinder.BuildPanels(6,6-playerNames.Length,panelPrefab);

        for (int i = 0; i < 6; i++)
        {
            if (i < playerNames.Length)
            {
                continue;
            }
        }
    }
}
