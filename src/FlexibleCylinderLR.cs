/*
 * Lays out panels either in a flat row (fewer than four) or around a vertical axis as a cylinder,
 * and spins the cylinder left and right from touch input, with momentum and snapping.
 * TouchedScreen passes the horizontal touch position to ScrollBarMoved, which turns the change
 * since the last touch into a change of yRot. Once touching stops, Update keeps spinning, with
 * lastDistance decaying toward ±0.02. At that speed it snaps when CheckForLockRotation finds a
 * panel angle within 5 degrees whose panelBlanks entry is true. Every rotation broadcasts
 * ObjectMoved.
 */
using UnityEngine;
using System.Collections.Generic;


public class FlexibleCylinderLR : MonoBehaviour 
{
	public GameObject touchBlocker;
	
	public List<GameObject> panelList;
	
	/// <summary>
	/// True marks a panel the cylinder may stop on; only the cylinder layout fills this list.
	/// </summary>
	private List<bool> panelBlanks;
	
	private int numberOfPanels;
	
	private Vector3 thisPos;
	
	private bool locked;
	
	private bool moved;
	
	private bool setDistance;
	
	private bool lastLeft;
	
	/// <summary>
	/// Signed speed per frame: negative spins through RotateLeft, positive through RotateRight, and
	/// zero means idle or locked.
	/// </summary>
	private float lastDistance;
	
	private float lastScrollPos;
	
	private float rotateSpeed;
	
	private float yRot;
	
	private float rotLock;




    private void Start()
	{
		locked = true;
		rotateSpeed = 150.0f;
	}
	
	
	
	public void BuildPanels( int noPanels, int noBlank, GameObject panelObject)
	{
		numberOfPanels = noPanels;
		panelList = new List<GameObject>(this.numberOfPanels);
		panelBlanks = new List<bool>(this.numberOfPanels);
		
		thisPos = transform.position;
		
		// Flat row with the slider disabled; three panels sit at x = −48, 0 and 48, and two at x =
		// −30 and 30.
		if (numberOfPanels < 4)
		{
			float xOffset = -48.0f;
			float xIdent = 48.0f;
			
			if (numberOfPanels == 2)
			{
				xIdent = 60.0f;
				xOffset = -((float)xIdent/2.0f);
			}
			
			GetComponent<UISlider>().enabled = false;
			
			for (int aa = 0; aa < numberOfPanels; aa++)
			{
				panelList.Add(Instantiate( panelObject,new Vector3(xOffset + (aa*xIdent), thisPos.y, thisPos.z - 20.0f),Quaternion.identity) as GameObject);
				panelList[aa].transform.parent = transform;
				panelList[aa].transform.eulerAngles = new Vector3(0,180,0);
				panelList[aa].transform.localScale = new Vector3(0.55f,0.7f,0.001f);
			}
		}
		
		else
		{
			// The more panels, the further back the cylinder sits; six panels give z = 104 + 10.2
			// = 114.2.
			thisPos.z = 104.0f + (noPanels * 1.7f);
			transform.position = thisPos;
			// Detached so the cylinder's later moves and rotations no longer carry the touch
			// blocker.
			touchBlocker.transform.parent = null;
			
			for (int aa = 0; aa < numberOfPanels; aa++)
			{
				// Each panel is parented while the cylinder is turned by 360/n·aa degrees, so
				// resetting the rotation at the end spreads the panels evenly around the y axis.
				gameObject.transform.eulerAngles = new Vector3(0,360f/numberOfPanels * aa,0);
				panelList.Add(Instantiate( panelObject,new Vector3(thisPos.x, thisPos.y, thisPos.z - 26.0f - (3*numberOfPanels)),Quaternion.identity) as GameObject);
				panelList[aa].transform.parent = transform;
				panelList[aa].transform.eulerAngles = new Vector3(0,180,0);
				panelList[aa].transform.localScale = new Vector3(0.55f,0.7f,0.001f);
	
				if (aa < (noPanels - noBlank))
				{
					panelBlanks.Add(true);
				}
				
				else
				{
					panelBlanks.Add(false);
				}
			}
		}
		
		gameObject.transform.eulerAngles = Vector3.zero;
	}
	
	
	
	//***SCROLL CONTROL DOWN***
	
	private void Update () 
	{
		// Any frame touched since the last Update only unlocks; momentum runs on frames with no
		// touch, and clearing setDistance makes the next touch start a fresh drag.
		if (moved)
		{
			moved = false;
			locked = false;
		}
		
		else
		{
			setDistance = false;
			
			// After release with no speed left, a minimum push in the last direction keeps it
			// turning until it reaches a lock angle.
			if (!locked && lastDistance == 0)
			{
				if (lastLeft)
				{
					lastDistance = -0.02f;
				}
				
				else
				{
					lastDistance = 0.02f;
				}
			}
			
			if (lastDistance < 0) //LEFT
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
					
					// At the slowest speed it stops only on a lockable angle; otherwise it keeps
					// creeping at 0.02 × 150 = 3 degrees per frame.
					if (CheckForLockRotation())
					{
						lastDistance = 0;
						yRot = rotLock;
						DoRotate(0,rotLock);
						locked = true;
					}
					
					else
					{
						RotateLeft(lastDistance);
					}
				}
				
				else
				{
					RotateLeft(lastDistance);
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
						yRot = rotLock;
						DoRotate(0,rotLock);
						locked = true;
					}
					
					else
					{
						RotateRight(lastDistance);
					}
				}
				
				else
				{
					RotateRight(lastDistance);
				}
			}
		}
	}
	
	
	
	private bool CheckForLockRotation()
	{
		bool returnVal = false;
		float pCheck = yRot;
		
		// For six panels, incUnit is 60, so a yRot of 62 falls in panel 1's window (55 to 65) and
		// sets rotLock to 60. rotLock is set even when the panel is not lockable, in which case
		// the method returns false.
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
	
	
	public void TouchedScreen(Vector2 pos)
	{
		ScrollBarMoved(pos.x);
	}
	
	
	private void ScrollBarMoved(float newPos)
	{
		lastDistance = 0;
		moved = true;
		float changeDist = 0;
		
		// The first move after an idle frame only records the position, so a new touch does not
		// jump the cylinder.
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
			RotateLeft(changeDist);
		}
		
		else if (changeDist > 0) //up
		{
			RotateRight(changeDist);
		}
	}
	
	
	/// <summary>
	/// Both rotate methods subtract distance × rotateSpeed, so the sign of distance sets the
	/// direction. Here distance is negative and yRot grows, wrapping below 360: 358 with −0.02
	/// gives 361, then 1.
	/// </summary>
	private void RotateLeft(float distance)
	{
		lastLeft = true;
		yRot -= distance * rotateSpeed;
		
		if (yRot >= 360)
		{
			yRot = yRot - 360;
		}
		
		DoRotate(distance,yRot);
	}
	
	
	private void RotateRight(float distance)
	{
		lastLeft = false;
		// Positive distance shrinks yRot, which wraps back up to 0 or above.
		yRot -= distance * rotateSpeed;
		
		if (yRot < 0)
		{
			yRot = 360 + yRot;
		}
		
		DoRotate(distance,yRot);
	}
	
	
	private void DoRotate(float distance, float actual)
	{
		// Storing distance as the speed means a lock (distance 0) leaves Update idle.
		lastDistance = distance;		
		transform.eulerAngles = new Vector3(0,actual,0);
		// Calls ObjectMoved on every component of this object and its children; objects without
		// that method are skipped, not treated as an error.
		BroadcastMessage("ObjectMoved",SendMessageOptions.DontRequireReceiver);
	}
}
