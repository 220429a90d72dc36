/*
 * Plays a front-facing webcam feed as the main texture of a 3D renderer during a performance. Once
 * real frames arrive, it matches the object's height to the feed's aspect and tells PerformScene
 * that the webcam is showing. StopWebCam stops and drops the feed and reports back to the object
 * that asked.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;

public class CaptureCameraFeed : MonoBehaviour
{
	/// <summary>
	/// Once webCamIsInit is set, Update no longer reads this texture, which StopWebCam sets to
	/// null.
	/// </summary>
	public WebCamTexture _webCamTexture;

	bool webCamIsInit = false;

	private Vector3 scale;
	bool scaleSet;

	// Use this for initialization
	void Start () 
	{
		FindWebCam ();
	}

	void FindWebCam()
	{
		WebCamDevice[] devices = WebCamTexture.devices;
		for (var i = 0; i < devices.Length; i++) {
			if (devices [i].isFrontFacing) {
				_webCamTexture = new WebCamTexture (devices [i].name);
			}
		}
		if (_webCamTexture == null) {
			_webCamTexture = new WebCamTexture ();
		}

		_webCamTexture.Play ();
	}

	// Update is called once per frame
	void Update () 
	{
		if (!webCamIsInit && _webCamTexture.width > 100) {

			float screenWidth = Screen.width;
			float screenHeight = Screen.height;

			//match the camera aspect ratio
			float ratio =  (float)_webCamTexture.height / (float)_webCamTexture.width;
			scale = this.transform.localScale;
			scale = new Vector3(scale.x, scale.x * ratio, scale.z);
			this.transform.localScale = scale;

			scaleSet = true;

			GetComponent<Renderer> ().material.mainTexture = _webCamTexture;

			PerformScene performScene = (PerformScene)GameObject.FindObjectOfType(typeof(PerformScene));
			// Sent once, on the first frame the feed is ready.
			performScene.WebCamShowing ();

			webCamIsInit = true;
		}

		if (scaleSet) {
			// LandscapeRight shows the image flipped vertically; every other orientation uses the
			// unflipped scale.
			if (Screen.orientation == ScreenOrientation.LandscapeRight) {
				this.transform.localScale = new Vector3(scale.x, -scale.y, scale.z);
			} else {
				this.transform.localScale = scale;
			}
		}

	}

	public void StopWebCam(GameObject master)
	{
		StartCoroutine (crCamTextStop ());

		if(!_webCamTexture.isPlaying)
		{
			Debug.Log ("web cam text has stopped!");
		}

		StartCoroutine (crCamTextNull ());

		if (_webCamTexture == null) {
			Debug.Log ("web cam text is null!");
		}

		// Sent straight away; the stop and clearing coroutines run their first step immediately,
		// before this call.
		master.SendMessage ("WebCamFinished", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator crCamTextStop()
	{
		_webCamTexture.Stop ();

		yield return !_webCamTexture.isPlaying;
	}

	IEnumerator crCamTextNull()
	{
		_webCamTexture = null;

		yield return _webCamTexture == null;
	}
}
