/*
 * Builds the left-right selection cylinder with one panel per player. Each ScrollSelectPanel gets
 * its index, name and image. playerImages must be at least as long as playerNames.
 */
using UnityEngine;

public class SelectPlayerCylinder : MonoBehaviour
{
    public GameObject panelPrefab;
    FlexibleCylinderLR flexibleCylinderLR;
    void Start()
    {
        
    }

    public void BuildCylinder(string[] playerNames, string[] playerImages)
    {
        flexibleCylinderLR = (FlexibleCylinderLR)FindObjectOfType(typeof(FlexibleCylinderLR));
        flexibleCylinderLR.BuildPanels(playerNames.Length, 0, panelPrefab);

        for (int i = 0; i < playerNames.Length; i++)
        {
            ScrollSelectPanel panel = flexibleCylinderLR.panelList[i].GetComponent<ScrollSelectPanel>();
            if (i < playerNames.Length)
            {

                panel.SetUpPanel(i, playerNames[i], playerImages[i]);
            }
            else
            {
                panel.SetUpPanel(i, null, null);
            }
        }
    }
}
