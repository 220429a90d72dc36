/*
 * Scrolls a RawImage's texture upward at 0.1 UV units per second by moving its uvRect.
 */
using UnityEngine;

public class DotShading : MonoBehaviour 
{
	float offset;

	// Update is called once per frame
	void Update () 
	{
		offset += Time.deltaTime * 0.1f;

		Rect newUvRect = GetComponent<UnityEngine.UI.RawImage>().uvRect;
		newUvRect.position = new Vector2 (0, offset);
		GetComponent<UnityEngine.UI.RawImage> ().uvRect = newUvRect;
	}
}
