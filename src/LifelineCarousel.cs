/*
 * A six-panel vertical carousel that cycles panel values 3 to 6 for LifelinePanel, recycling
 * panels the same way as the language carousel but over a fixed range. LifelinePanel reads
 * lifelineUsed and lifelineTextures from here.
 */
using UnityEngine;

public class LifelineCarousel : ImprovedCarousel 
{	
	private int lastRearPanelNo;
	
	public bool[] lifelineUsed;
	
	public Texture[] lifelineTextures;
	
	private int[] panelData;


	// Use this for initialization
	private void Start () 
	{
		touchBlocker.transform.parent = null;
	}



	public void BuildPanels(bool[] lifelinesUsed)
	{
		lifelineUsed = lifelinesUsed;
		panelData = new int[6];

		BuildPanelsNow(6,0);

		for (int aa = 0; aa < 4; aa++)
		{
			// Panels 0 to 3 show 3 to 6, and panels 4 and 5 show 5 and 6, which continues the
			// cycle backward from panel 0.
			panelData[aa] = aa + 3;
			panelList[aa].GetComponent<LifelinePanel>().SetUpPanel(aa +3);
		}
		
		panelData[4] = 5;
		panelData[5] = 6;
		
		panelList[4].GetComponent<LifelinePanel>().SetUpPanel(5);
		panelList[5].GetComponent<LifelinePanel>().SetUpPanel(6);
		
		lastRearPanelNo = 3;
	}


	public void TouchedScreen(Vector2 pos)
	{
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
			
			// Values wrap from 6 to 3 going forward and from 3 to 6 going back.
			panelData[2] = panelData[1] + 1;
			
			if (panelData[2] > 6)
			{
				panelData[2] = 3;
			}
			
			panelData[4] = panelData[5] - 1;
			
			if (panelData[4] < 3)
			{
				panelData[4] = 6;
			}
			
			panelList[rearTopPanel].GetComponent<LifelinePanel>().ChangePanel(panelData[4]);
			panelList[rearBottomPanel].GetComponent<LifelinePanel>().ChangePanel(panelData[2]);
			
			lastRearPanelNo = rearPanelNo;
		}
	}
}
