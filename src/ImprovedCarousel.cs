/*
 * Base class for carousels that spin around the x axis. Subclasses call BuildPanelsNow, feed input
 * to ScrollBarMoved and call CheckForSpin each frame. It uses the same momentum and snapping
 * scheme as the horizontal cylinder, with the angle held in xRot. DoRotate also records which
 * panel faces the rear and the panels on either side of it, so subclasses can swap content on
 * panels out of view. Those rear mappings assume six panels 60 degrees apart.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImprovedCarousel : MonoBehaviour 
{
	public GameObject panelPrefab;
	
	public GameObject touchBlocker;
	
	public List<GameObject> panelList;
	
	private List<bool> panelBlanks;
	
	private Vector3 thisPos;
	
	private int numberOfPanels;
	
	private bool locked = true;

	private bool moved;
	
	private bool setDistance;

	protected bool lastUp;
	
	private float lastDistance;
	
	private float lastScrollPos;

	private float rotateSpeed = 150.0f;
	
	private float xRot;
	
	private float rotLock;

	/// <summary>
	/// Indices into panelList of the rear panel and its two neighbours, updated by DoRotate for
	/// each 60-degree band.
	/// </summary>
	protected int rearTopPanel;
	
	protected int rearBottomPanel;
	
	protected int rearPanelNo;





	protected void BuildPanelsNow( int noPanels, int noBlank)
	{
		numberOfPanels = noPanels;
		panelList = new List<GameObject>(this.numberOfPanels);
		panelBlanks = new List<bool>(this.numberOfPanels);

		thisPos = transform.position;
		
		// Under three panels the slider is disabled, but the panels are still built.
		if (numberOfPanels < 3)
		{
			GetComponent<UISlider>().enabled = false;
		}
		
		for (int aa = 0; aa < numberOfPanels; aa++)
		{
			// With any count but two, the parent is tilted by 360/n·aa degrees before parenting,
			// so the reset afterwards spreads the panels around the x axis. Two panels are instead
			// stacked at y = −4993.2 and −5006.8.
			if (numberOfPanels != 2)
			{
				gameObject.transform.eulerAngles = new Vector3(360f/numberOfPanels * aa,0,0);
			}
			
			else
			{
				thisPos.y = -4993.2f - (aa * 13.6f);
			}
			
			panelList.Add(Instantiate( panelPrefab,new Vector3(thisPos.x, thisPos.y, thisPos.z - 12),Quaternion.identity) as GameObject);
			panelList[aa].transform.parent = transform;
			panelList[aa].transform.eulerAngles = new Vector3(0,180,0);
			panelList[aa].transform.localScale = new Vector3(0.8f,0.8f,0.008f);

			// The first noPanels − noBlank panels are lockable; with noBlank 0, all of them are.
			if (aa < (noPanels - noBlank))
			{
				panelBlanks.Add(true);
			}
			
			else
			{
				panelBlanks.Add(false);
			}
		}

		gameObject.transform.eulerAngles = Vector3.zero;
		// These are the rear indices for the band around xRot 0.
		rearTopPanel = 4;
		rearPanelNo = 3;
		rearBottomPanel = 2;

	}
	
	
	//***SCROLL CONTROL DOWN***
	
	protected void CheckForSpin()
	{
		if (moved)
		{
			moved = false;
			locked = false;
		}
		
		else
		{
			setDistance = false;
			
			// After release with no speed left, a minimum push in the last direction keeps it
			// turning until it locks.
			if (!locked && lastDistance == 0)
			{
				if (lastUp)
				{
					lastDistance = -0.02f;
				}
				
				else
				{
					lastDistance = 0.02f;
				}
			}
			
			if (lastDistance < 0) //UP
			{
				// Speed is clamped to 0.1 and decays by 0.1 per second; −0.1 reaches −0.02 after
				// 0.8 s.
				if (lastDistance < -0.1f)
				{
					lastDistance = -0.1f;
				}
				
				lastDistance += Time.deltaTime/10f;
				
				if (lastDistance > -0.02f)
				{
					lastDistance = -0.02f;
					
					// It stops only on a lockable angle at the slowest speed; otherwise it creeps
					// 3 degrees per frame.
					if (CheckForLockRotation())
					{
						lastDistance = 0;
						xRot = rotLock;
						DoRotate(0,rotLock);
						locked = true;
					}
					
					else
					{
						RotateUp(lastDistance);
					}
				}
				
				else
				{
					RotateUp(lastDistance);
				}
			}
			
			else if (lastDistance > 0)
			{
				if (lastDistance > 0.1f)
				{
					lastDistance = 0.1f;
				}
			
				lastDistance -= Time.deltaTime/10f;
			
				if (lastDistance < 0.02f)
				{
					lastDistance = 0.02f;
					
					if (CheckForLockRotation())
					{
						lastDistance = 0;
						xRot = rotLock;
						DoRotate(0,rotLock);
						locked = true;
					}
					
					else
					{
						RotateDown(lastDistance);
					}
				}
				
				else
				{
					RotateDown(lastDistance);
				}
			}
		}
	}
	
	
	private bool CheckForLockRotation()
	{
		bool returnVal = false;
		float pCheck = xRot;
		
		// With six panels, an xRot of 298 falls in panel 5's window (295 to 305), so rotLock
		// becomes 300.
		float incUnit = 360f/numberOfPanels;

		for (int pp = 0; pp < numberOfPanels; pp ++)
		{
			float lowerLim = (pp*incUnit) - 5.0f;
			float higherLim = (pp*incUnit) + 5.0f;

			if (lowerLim > higherLim)
			{
				if (pCheck > lowerLim | pCheck < higherLim)
				{
					rotLock = pp*incUnit;
					
					if (panelBlanks[pp])
					{
						returnVal = true;
					}
				}
			}
			
			else
			{
				if (pCheck > lowerLim && pCheck < higherLim)
				{
					rotLock = pp*incUnit;
					
					if (panelBlanks[pp])
					{
						returnVal = true;
					}
				}
			}
		}
		
		return returnVal;
	}

	
	protected void ScrollBarMoved(float newPos)
	{
		lastDistance = 0;
		moved = true;
		float changeDist = 0;
		
		// The first move after an idle frame only records the position.
		if (!setDistance)
		{
			setDistance = true;
		}
		
		else
		{
			//move distance
			changeDist = newPos - lastScrollPos;
		}

		lastScrollPos = newPos;

		if (changeDist < 0) //down
		{
			RotateUp(changeDist);
		}
		
		else if (changeDist > 0) //up
		{
			RotateDown(changeDist);
		}
	}
	
	
	private void RotateUp(float distance)
	{
		lastUp = true;
		// Negative distance raises xRot and wraps it: 355 with −0.1 gives 370, then 10.
		xRot -= distance * rotateSpeed;
		
		if (xRot >= 360)
		{
			xRot = xRot - 360;
		}
		
		DoRotate(distance,xRot);
	}
	
	
	private void RotateDown(float distance)
	{
		lastUp = false;
		xRot -= distance * rotateSpeed;
		
		if (xRot < 0)
		{
			xRot = 360 + xRot;
		}
		
		DoRotate(distance,xRot);
	}
	
	
	private void DoRotate(float distance, float actual)
	{
		lastDistance = distance;

		// Band k, centred on k × 60 degrees, gives a rear panel of (k + 3) mod 6, with the top
		// panel one higher and the bottom panel one lower. For example, 100 degrees is k = 2,
		// giving rear 5, top 0 and bottom 4.
		if (actual >= 330 | actual < 30)
		{
			rearTopPanel = 4;
			rearPanelNo = 3;
			rearBottomPanel = 2;
		}
		
		else if (actual >= 30 && actual < 90)
		{
			rearTopPanel = 5;
			rearPanelNo = 4;
			rearBottomPanel = 3;
		}
		
		else if (actual >= 90 && actual < 150)
		{
			rearTopPanel = 0;
			rearPanelNo = 5;
			rearBottomPanel = 4;
		}
		
		else if (actual >= 150 && actual < 210)
		{
			rearTopPanel = 1;
			rearPanelNo = 0;
			rearBottomPanel = 5;
		}
		
		else if (actual >= 210 && actual < 270)
		{
			rearTopPanel = 2;
			rearPanelNo = 1;
			rearBottomPanel = 0;
		}
		
		else if (actual >= 270 && actual < 330)
		{
			rearTopPanel = 3;
			rearPanelNo = 2;
			rearBottomPanel = 1;
		}
		
		transform.eulerAngles = new Vector3(actual,0,0);
		BroadcastMessage("ObjectMoved",SendMessageOptions.DontRequireReceiver);
	}
}
