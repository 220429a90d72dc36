using UnityEngine;
using UnityEngine.UI;

public class DiscoColour : MonoBehaviour {
	
	private bool fadeIn;
	private bool fadeOut;
	private bool destroy;

	private Image image;

	private float fadeTime;


	// Update is called once per frame
	void Update () {
		// Fades in at 1 alpha per second up to 0.6.
		if(fadeIn && !fadeOut){
			if(image.color.a < 0.6f){
				image.color = new Color(1f,1f,1f, image.color.a + Time.deltaTime);
			} else {
				fadeIn = false;
			}
		}

		if(fadeOut && !fadeIn){
			if(image.color.a > 0f){
				// fadeTime scales the fade-out rate, e.g. 2 clears 0.6 alpha in about 0.3 seconds.
				image.color = new Color(1f,1f,1f, image.color.a - (Time.deltaTime * fadeTime));
			} else {
				fadeOut = false;
				if(destroy){
					Destroy(this.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// BeginEffect must run before Update uses image; size and position are reset to sit flush with
	/// the anchors.
	/// </summary>
	public void BeginEffect(float fade){
		fadeTime = fade;

		RectTransform rt = GetComponent<RectTransform>();
		rt.localPosition = Vector3.zero;
		rt.sizeDelta = Vector3.zero;
		rt.localScale = new Vector3(1,1,1);
		image = GetComponent<Image>();
		fadeIn = true;
	}

	public void EndEffect(){
		fadeOut = true;
		// EndEffect during a fade-in ends the fade-in, then fades out and destroys.
		fadeIn = false;
		destroy = true;
	}


}
