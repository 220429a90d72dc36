/*
 * Shows the live camera texture from the scene's CaptureCameraFeed on a spinning cube. The cube
 * starts fully transparent and, once FadeIn is called, fades its alpha up to a faint grey.
 */
using UnityEngine;

public class BGCube : MonoBehaviour {
	
	private CaptureCameraFeed captureCamFeed;
	
	private Renderer rend;
	private Rigidbody rigid;

	private bool fadeIn;

	// Use this for initialization
	void Start () {
		
		captureCamFeed = (CaptureCameraFeed)FindObjectOfType(typeof(CaptureCameraFeed));
		rend = GetComponent<Renderer>();
		rend.material.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		// Each axis gets a random spin between -1 and 1 rad/s, so every cube tumbles differently.
		GetComponent<Rigidbody>().angularVelocity = new Vector3 (Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f));
	}
	
	// Update is called once per frame
	void Update () {
		rend.material.mainTexture = captureCamFeed._webCamTexture;

		if(fadeIn){
			// Alpha rises 0.1 per second, so going from 0 to the 0.3 cap takes about 3 s.
			if(rend.material.color.a < 0.3f){
				rend.material.color = new Color(0.5f, 0.5f, 0.5f, rend.material.color.a + (Time.deltaTime * 0.1f));
			} else {
				fadeIn = false;
			}
		}
	}

	public void FadeIn(){
		fadeIn = true;
	}
}
