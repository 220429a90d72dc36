/*
 * Turns a short mouse or touch tap into an OnTouch message. On press, it raycasts from cam up to
 * 100 units against layer mask 512 and remembers the hit object and the screen position. On
 * release, it raycasts again. If that ray hits something and the pointer moved less than
 * touchLength pixels on each axis, it sends OnTouch to the object remembered from the press,
 * passing the release hit.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {
	
	public Camera cam;
	
	private int activeLayers;
	private int distance;
	
	private Vector2 startPos;
	private Vector2 endPos;
	
	private RaycastHit hit;
	private GameObject touchedObject;
	
	private float touchLength;
	
	// Use this for initialization
	void Start () {
		touchLength = 5.0f;
		distance = 100;
		
		hit = new RaycastHit();
		activeLayers = 512;
		
	}
	
	// Update is called once per frame
	void Update () {
		CheckTouches();
	}
	
	void CheckTouches(){
		if(Input.GetMouseButtonDown(0)){
			// Cleared on every press, so a press that hits nothing leaves the release with nothing
			// to act on.
			touchedObject = null;
			Ray ray = cam.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray,
			   out hit,
			   distance,
			   activeLayers)){
				if (hit.collider != null){
					touchedObject = hit.collider.gameObject;
					startPos = Input.mousePosition;
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0)){
			Ray ray = cam.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray,
			   out hit,
			   distance,
			   activeLayers)){
				if(hit.collider != null && touchedObject != null){
					endPos = Input.mousePosition;
					float differ_x = (startPos.x - endPos.x);
					float differ_y = (startPos.y - endPos.y);
					// The bounds are strict: a move of exactly 5 pixels on either axis does not
					// count as a tap.
					if (differ_x < touchLength && differ_x > -touchLength && differ_y < touchLength && differ_y > -touchLength ){
						touchedObject.SendMessage ("OnTouch", hit, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
