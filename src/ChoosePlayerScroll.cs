/*
 * Lays out a vertical list of player panels and scrolls it with drag and momentum.
 * SetUpPlayerPanels builds one AddRemovePlayer panel per name, 130 units apart. Panel taps are
 * forwarded to ChoosePlayersScene. TouchedScreen feeds drag positions into ScrollBarMoved.
 * CheckForSpin runs every frame and keeps the list coasting after the finger lifts. xRot holds the
 * list's y offset, clamped between 0 and scrollDistance.
 */
using UnityEngine;
using AssemblyCSharp;

public class ChoosePlayerScroll : MonoBehaviour 
{
	public GameObject panelPrefab;
	GameObject[] panelList;  //holds all the panels to be deactiveated when touching the touch panel

	public Sprite starOff;
	public Sprite starOn;





	float lastDistance;
	float lastScrollPos;
	float xRot;
	/// <summary>
	/// A drag change of 0.02 in normalised screen height moves the list 18 units.
	/// </summary>
	float rotateSpeed = 900f;
	float scrollDistance;

	bool setDistance;
	bool moved;

	int numberOfPanels;

	RectTransform rectTransform;

	ChoosePlayersScene choosePlayersScene;

	#region UnityStandard

	// Update is called once per frame
	void Update () 
	{
		CheckForSpin ();
	}
	#endregion

	public void SetUpPlayerPanels (string[]playerNames, bool[] playerSel)
	{
		choosePlayersScene = (ChoosePlayersScene)GameObject.FindObjectOfType (typeof(ChoosePlayersScene));

		rectTransform = GetComponent<RectTransform> ();

		numberOfPanels = playerNames.Length;

		//calculate scrollable panel distance
		if (numberOfPanels > 6) {
			// Six panels fit without scrolling. Nine players give (9 − 6) × 130 = 390 units of
			// travel; with six or fewer, the range is 0, so the list cannot move.
			scrollDistance = (numberOfPanels - 6) * 130;
		}

		panelList = new GameObject[numberOfPanels];

		//build player panels
		for (int x = 0; x < numberOfPanels; x++) {
			panelList [x] = Instantiate (panelPrefab, this.transform.position, Quaternion.identity, gameObject.transform);

			RectTransform pos = panelList [x].GetComponent<RectTransform> ();
			Vector3 panelPos = pos.localPosition;
			// Panels run down from y = 360; panel 3 sits at 360 − 390 = −30.
			panelPos.y = 360 - (x * 130);
			pos.localPosition = panelPos;

			AddRemovePlayer playerScript = panelList [x].GetComponent<AddRemovePlayer> ();
			playerScript.SetUpPanel (x, playerNames [x], playerSel [x]);
		}
	}

	public void TogglePlayer(int panelNo, bool added)
	{
		if (added) {
			choosePlayersScene.AddPlayer (panelNo);
		} else {
			choosePlayersScene.RemovePlayer (panelNo);
		}
	}

	public void EditPlayer(int panelNo)
	{
		choosePlayersScene.EditPlayerName (panelNo);
	}

	#region ScrollMouseMove

	public void TouchedScreen(Vector2 pos)
	{
		// The position is inverted so that dragging up yields a negative change and moves the list
		// up.
		ScrollBarMoved (1f - pos.y);
	}

	void CheckForSpin ()
	{
		// A frame with a touch only clears the flag; coasting starts on the first frame without
		// one.
		if (moved) {
			moved = false;
		} else {
			// Clearing this makes the next touch begin a new drag, so the jump from the old finger
			// position is not counted.
			setDistance = false;

			if (lastDistance < 0) {
				if (lastDistance < -9f) {
					lastDistance = -9f;
				}
				// The speed decays toward zero by 0.1 per second, clamped to ±9 first. From −0.02
				// it reaches the −0.01 cut-off after about 0.1 s and then stops.
				lastDistance += Time.deltaTime * 0.1f;
				if (lastDistance > -0.01f) {
					lastDistance = 0;
					RotateUp (lastDistance);
				} else {
					RotateUp (lastDistance);
				}
			} else if (lastDistance > 0) {
				if (lastDistance > 9f) {
					lastDistance = 9f;
				}
				lastDistance -= Time.deltaTime * 0.1f;
				if (lastDistance < 0.01f) {
					lastDistance = 0;
					RotateDown (lastDistance);
				} else {
					RotateDown (lastDistance);
				}
			}
		}
	}

	void ScrollBarMoved (float newPos)
	{
		lastDistance = 0;

		moved = true;
		float change = 0f;
		// The first touch of a drag only records where it is; movement starts with the second.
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

	void RotateUp(float distance)
	{
		// The change is negative here, so xRot grows; the ceiling is scrollDistance.
		xRot -= distance * rotateSpeed;
		if (xRot >= scrollDistance) {
			lastDistance = 0;
			xRot = scrollDistance;
		}
		DoRotate (distance, xRot);
	}

	void RotateDown(float distance)
	{
		xRot -= distance * rotateSpeed;
		if (xRot < 0) {
			lastDistance = 0;
			xRot = 0;
		}

		DoRotate (distance, xRot);
	}

	void DoRotate(float distance, float actual)
	{
		// The last step is kept as the coasting speed for CheckForSpin.
		lastDistance = distance;

		rectTransform.localPosition = new Vector3 (0, actual, 0);
	}
	#endregion MouseMove
}
