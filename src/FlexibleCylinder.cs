/*
 * Builds a ring of panels around the X axis and turns it with drag, momentum and snapping.
 * BuildPanels places noPanels copies of a prefab evenly around the ring. TouchedScreen feeds drag
 * changes into xRot. Update coasts at a minimum speed after release until CheckForLockRotation
 * finds a panel within 5 degrees whose panelBlanks entry is true, then snaps to it. Every rotation
 * broadcasts ObjectMoved so child panels can update themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class FlexibleCylinder : MonoBehaviour
{
	public GameObject touchBlocker;

	public List<GameObject> panelList;
	/// <summary>
	/// This is true for the first noPanels − noBlank panels and false for the last noBlank; only
	/// true entries can be snapped to. With 8 panels and 2 blank, indices 6 and 7 are false.
	/// </summary>
	List<bool> panelBlanks;
	Vector3 thisPos;

	bool locked;
	bool moved;
	bool setDistance;
	bool lastUp;

	float lastDistance;
	float lastScrollPos;
	float rotateSpeed;
	float xRot;
	float rotLock;

	int numberOfPanels;

	void Start ()
	{
		// Once detached, the blocker no longer turns with the cylinder.
		touchBlocker.transform.parent = null;

		locked = true;
		rotateSpeed = 150f;
	}

	public void BuildPanels (int noPanels, int noBlank, GameObject panelObject)
	{
		numberOfPanels = noPanels;
		panelList = new List<GameObject> (numberOfPanels);
		panelBlanks = new List<bool> (numberOfPanels);
		thisPos = transform.position;

		//build the cyclinder triggers
		for (int x = 0; x < numberOfPanels; x++) {
			// The cylinder is turned before each panel is parented, so each panel's local
			// placement carries the opposite angle. Resetting the rotation afterwards spreads the
			// panels round the ring at 360 / n degree steps, 26 units from the centre.
			gameObject.transform.eulerAngles = new Vector3 ((360f / numberOfPanels) * x, 0, 0);
			panelList.Add ((GameObject)Instantiate (panelObject, new Vector3 (thisPos.x, thisPos.y, thisPos.z - 26), Quaternion.identity));
			panelList [x].transform.parent = transform;
			panelList [x].transform.eulerAngles = new Vector3 (0, 180f, 0);
			panelList [x].transform.localScale = new Vector3 (0.8f, 0.8f, 0.008f);

			if (x >= noPanels - noBlank) {
				//if empty then set up panel as an adder trigger
				panelBlanks.Add (false);
			} else {
				panelBlanks.Add (true);
			}
		}

		//return back to original position
		gameObject.transform.eulerAngles = new Vector3 (0, 0, 0);
	}

	void Update ()
	{
		// A touch this frame unlocks the ring, so it will keep turning after release until it
		// snaps again.
		if (moved) {
			moved = false;
			locked = false;
		} else {
			setDistance = false;

			if (!locked) {
				// An unlocked ring with no speed is given the minimum speed in the last drag
				// direction, so it always reaches a panel to snap to.
				if (lastDistance == 0) {
					if (lastUp) {
						lastDistance = -0.02f;
					} else {
						lastDistance = 0.02f;
					}
				}
			}

			if (lastDistance < 0) {
				if (lastDistance < -0.1f) {
					lastDistance = -0.1f;
				}
				// The speed is clamped to ±0.1 and decays by 0.1 per second, but only down to a
				// floor of 0.02. At the floor the ring turns 0.02 × 150 = 3 degrees per frame,
				// which is less than the 10-degree snap window, so it cannot skip past a window.
				lastDistance += Time.deltaTime * 0.1f;
				if (lastDistance > -0.02f) {
					lastDistance = -0.02f;
					// Snapping sets lastDistance to 0 through DoRotate, so a locked ring stays
					// still until the next touch.
					if (CheckForLockRotation ()) {
						lastDistance = 0;
						xRot = rotLock;
						DoRotate (0f, rotLock);
						locked = true;
					} else {
						RotateUp (lastDistance);
					}
				} else {
					RotateUp (lastDistance);
				}
			} else if (lastDistance > 0) {
				if (lastDistance > 0.1f) {
					lastDistance = 0.1f;
				}
				lastDistance -= Time.deltaTime * 0.1f;
				if (lastDistance < 0.02f) {

					lastDistance = 0.02f;
					if (CheckForLockRotation ()) {
						lastDistance = 0;
						xRot = rotLock;
						DoRotate (0f, rotLock);
						locked = true;
					} else {
						RotateDown (lastDistance);
					}
				} else {
					RotateDown (lastDistance);
				}
			}
		}
	}

	bool CheckForLockRotation ()
	{
		// This local is only the return value; the field of the same name is set by Update.
		bool locked = false;
		float actualRot = xRot;
		float panelSize = 360f / numberOfPanels;

		for (int x = 0; x < numberOfPanels; x++) {

			// Each panel's window is ±5 degrees around its angle. With 8 panels (45 degrees each),
			// xRot 93 falls in panel 2's window of 85 to 95, so rotLock becomes 90.
			float panelMin = (x * panelSize) - 5f;
			float panelMax = (x * panelSize) + 5f;

			if (panelMin > panelMax) {
				if (actualRot > panelMin || actualRot < panelMax) {
					// rotLock is updated even for a panel whose entry is false, but only a true
					// entry makes the method return true.
					rotLock = x * panelSize;
					if (panelBlanks [x]) {
						locked = true;
					}
				}
			} else {
				if (actualRot > panelMin && actualRot < panelMax) {
					rotLock = x * panelSize;
					if (panelBlanks [x]) {
						locked = true;
					}
				}
			}
		}

		return locked;
	}

	public void TouchedScreen (Vector2 pos)
	{
		ScrollBarMoved (1f - pos.y);
	}

	void ScrollBarMoved (float newPos)
	{
		lastDistance = 0;

		moved = true;
		float change = 0f;
		if (!setDistance) {
			setDistance = true;
		} else {
			change = newPos - lastScrollPos;
		}

		lastScrollPos = newPos;

		if (change < 0) {
			RotateUp (change);
		} else if (change > 0) {
			RotateDown (change);
		}
	}

	void RotateUp (float distance)
	{
		lastUp = true;
		xRot -= distance * rotateSpeed;
		// This single wrap keeps xRot in [0, 360) for steps under 360 degrees.
		if (xRot >= 360) {
			xRot = xRot - 360;
		}

		DoRotate (distance, xRot);
	}

	void RotateDown (float distance)
	{
		lastUp = false;
		xRot -= distance * rotateSpeed;
		if (xRot < 0) {
			xRot = 360f + xRot;
		}

		DoRotate (distance, xRot);
	}


	void DoRotate (float distance, float actual)
	{
		lastDistance = distance;

		transform.eulerAngles = new Vector3 (actual, 0, 0);

		// This reaches this object and all its children, such as the panels'
		// CylinderPanelLayering, which updates their shading and draw order.
		BroadcastMessage ("ObjectMoved", SendMessageOptions.DontRequireReceiver);
	}
}
