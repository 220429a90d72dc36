/*
 * Scrolls a texture sideways at 0.1 UV units per second, on a Renderer's material if there is one
 * and otherwise on a RawImage.
 */
using UnityEngine;

public class DotColour : MonoBehaviour 
{
	float offset;
	bool notSprite;

	// Use this for initialization
	void Start () 
	{
		Renderer testRenderer = GetComponent<Renderer> ();
		if (testRenderer != null) {
			notSprite = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// The offset grows without limit; it is used directly as the UV position.
		offset += Time.deltaTime * 0.1f;

		if (notSprite) {
			GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (offset, 0);
		} else {
			Rect newUvRect = GetComponent<UnityEngine.UI.RawImage>().uvRect;
			newUvRect.position = new Vector2 (offset, 0);
			GetComponent<UnityEngine.UI.RawImage> ().uvRect = newUvRect;
		}
	}
}
