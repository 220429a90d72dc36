/*
 * While the primary button or touch is held, sends TouchedScreen every frame with the pointer
 * position scaled to 0–1 of the screen size.
 */
using UnityEngine;

public class UISlider : MonoBehaviour
{
	
	private float width;
	private float height;
	
	private Vector2 touchPos;
	
	// Use this for initialization
	void Start () {
	
		// Reciprocals are taken once in Start, so the normalising uses the screen size at startup.
		width = 1.0f / Screen.width;
		height = 1.0f / Screen.height;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		CheckTouches();
		
	}

	void CheckTouches(){
		if (Input.GetMouseButton(0)) {

			touchPos = new Vector2(Input.mousePosition.x * width, Input.mousePosition.y * height);
			SendMessage("TouchedScreen", touchPos, SendMessageOptions.DontRequireReceiver);
		}
		
	}

}
