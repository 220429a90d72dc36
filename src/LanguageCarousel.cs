/*
 * A six-panel vertical carousel that shows a language list of any length by reusing its panels.
 * panelData holds the language index on each panel. BuildsPanels fills it around currentLang,
 * wrapping at both ends of the list. CheckForPanelSwitch runs after each touch and each frame;
 * when the rear panel changes, it shifts those indices and reloads only the rear panel's two
 * neighbours.
 */
using UnityEngine;

public class LanguageCarousel : ImprovedCarousel 
{
	private int langMin;
	
	private int langMax;
	
	private int langCurrent;
	
	private int[] panelData;

	private string[] langList;
	
	private int lastRearPanelNo;

	// Use this for initialization
	private void Start () 
	{
		touchBlocker.transform.parent = null;
	}
	
	public void BuildsPanels(string[] langLst, int currentLang)
	{
		langList = langLst;

		langMin = 0;
		langMax = langList.Length - 1;
		langCurrent = currentLang;
		
		BuildPanelsNow(6,0);

		panelData = new int[6];
		
		for (int aa = 0; aa < 4; aa++)
		{
			if (langCurrent + aa <= langMax)
			{
				panelData[aa] = langCurrent + aa;
			}
		
			else
			{
				// With five languages and current 0, panels 0 to 3 show 0, 1, 2 and 3; panel 4
				// shows 5 + (0 − 2) = 3, and panel 5 shows 4.
				panelData[aa] = langMin + (langCurrent + aa - (langMax + 1));
			}
		}

		if (langCurrent - 2 < langMin)
		{
			panelData[4] = langMax + 1 + (langCurrent - 2 - langMin);
		}
		
		else
		{
			panelData[4] = langCurrent - 2;
		}
		
		if (langCurrent - 1 < langMin)
		{
			panelData[5] = langMax;
		}
		
		else
		{
			panelData[5] = langCurrent - 1;
		}
		
		for (int aa = 0; aa < 6; aa++)
		{
			panelList[aa].GetComponent<LanguagePanel>().SetUpPanel(langList[panelData[aa]]);
		}
		
		lastRearPanelNo = 3;
	}


	public void TouchedScreen(Vector2 pos)
	{
		// Uses 1 − y so a vertical touch drives the x rotation; panels are checked at once rather
		// than waiting for Update.
		ScrollBarMoved(1-pos.y);
		CheckForPanelSwitch();
	}



	// Update is called once per frame
	private void Update () 
	{
		CheckForSpin();
		CheckForPanelSwitch();
	}
	
	
	private void CheckForPanelSwitch()
	{
		if (rearPanelNo != lastRearPanelNo)
		{
			// A step of ±5 is the wrap between panel indices 5 and 0, so going from rear 5 to rear
			// 0 gives −5, which counts as +1.
			int pInc = rearPanelNo - lastRearPanelNo;

			if (pInc == -5)
			{
				pInc = 1;
			}

			if (pInc == 5)
			{
				pInc = -1;
			}
			
			if (pInc == 1) //up
			{
				panelData[5] = panelData[0];
				panelData[0] = panelData[1];
				panelData[1] = panelData[2];
			}
			
			if (pInc == -1)
			{
				panelData[1] = panelData[0];
				panelData[0] = panelData[5];
				panelData[5] = panelData[4];
			}
			
			// The neighbours are recomputed from panels 1 and 5, wrapping at the list ends, then
			// written to the top and bottom rear panels.
			panelData[2] = panelData[1] + 1;
			
			if (panelData[2] > langMax)
			{
				panelData[2] = langMin;
			}
			
			panelData[4] = panelData[5] - 1;
			
			if (panelData[4] < langMin)
			{
				panelData[4] = langMax;
			}
			
			panelList[rearTopPanel].GetComponent<LanguagePanel>().ChangePanel(langList[panelData[4]]);
			panelList[rearBottomPanel].GetComponent<LanguagePanel>().ChangePanel(langList[panelData[2]]);
			
			lastRearPanelNo = rearPanelNo;
		}
	}
}
