/*
 * Fills a six-panel cylinder for the song screen. Panel 0 starts the performance, and panels 1 to
 * 3 each show one lifeline in its used or unused state. Panels 4 and 5 have their first child
 * hidden. PanelTouch on panels 0 to 3 reports the panel index to PanelTouched, which forwards it
 * to ShowSongScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowSongCylinder : MonoBehaviour
{
    /// <summary>
    /// Index 0 is panel 0's texture. Indexes 1 to 3 show unused lifelines, and indexes 4 to 6 show
    /// the same lifelines once used.
    /// </summary>
    public List<Texture> lifelineList;
    bool[] lifelineStatus;
    public GameObject panelPrefab;
    FlexibleCylinder flexibleCylinder;
    AssemblyCSharp.ShowSongScene showSongScene;
    void Start()
    {
        // Found in Start, so PanelTouched needs Start to have run.
        showSongScene = (AssemblyCSharp.ShowSongScene)FindObjectOfType(typeof(AssemblyCSharp.ShowSongScene));
    }

    public void BuildCylinder(bool[] lifelineUsed)
    {
        // Only the array reference is kept, so later changes to the caller's array are seen by
        // PanelTouched.
        lifelineStatus = lifelineUsed;
        flexibleCylinder = (FlexibleCylinder)FindObjectOfType(typeof(FlexibleCylinder));
        flexibleCylinder.BuildPanels(6, 2, panelPrefab);
        flexibleCylinder.panelList[0].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[0];
        if (lifelineUsed[0])
        {
            flexibleCylinder.panelList[1].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[4];
        }
        else
        {
            flexibleCylinder.panelList[1].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[1];
        }
        if (lifelineUsed[1])
        {
            flexibleCylinder.panelList[2].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[5];
        }
        else
        {
            flexibleCylinder.panelList[2].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[2];
        }
        if (lifelineUsed[2])
        {
            flexibleCylinder.panelList[3].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[6];
        }
        else
        {
            flexibleCylinder.panelList[3].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineList[3];
        }
        flexibleCylinder.panelList[4].transform.GetChild(0).gameObject.SetActive(false);
        flexibleCylinder.panelList[5].transform.GetChild(0).gameObject.SetActive(false);
        // Only the first four panels are wired for touch.
        for (int i = 0; i < 4; i++)
        {
            PanelTouch panelTouch = flexibleCylinder.panelList[i].transform.GetChild(0).GetComponent<PanelTouch>();
            if (panelTouch != null)
            {
                panelTouch.SetPanelNumber(this.gameObject, i);
            }
        }
    }
    public void PanelTouched(int panelNo)
    {
        switch (panelNo)
        {
            case 0:
                showSongScene.PerformWithFadeOut();
                break;
            case 1:
            case 2:
            case 3:
                // Panel n maps to lifeline n - 1, and touching a used lifeline does nothing. Any
                // other panel number is ignored.
                if(!lifelineStatus[panelNo-1]) { showSongScene.UseLifeline(panelNo-1); }
                
                break;
        }
    }
    
}
