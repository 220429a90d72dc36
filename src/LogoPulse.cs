/*
 * Pulses a UI element's scale without end. It grows at 8 per second from 1 to 1.5, taking about
 * 0.06 s, then shrinks at 2 per second back to 1, taking 0.25 s, and repeats.
 */
using UnityEngine;

public class LogoPulse : MonoBehaviour 
{
	private bool	pulseOut;
	private bool	pulseIn;
	private float	pulsedScale;
	private float	currentScale;

	private RectTransform	rect;

	// Use this for initialization
	private void Start () 
	{
		pulsedScale	= 1.5f;
		currentScale = 1.0f;
		rect = GetComponent<RectTransform>();
		pulseOut = true;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Exactly one of the two flags is true at a time, so only one branch runs per frame.
		if (pulseOut && !pulseIn)
		{
			currentScale += Time.deltaTime * 8;

			if (currentScale >= pulsedScale)
			{
				currentScale = pulsedScale;
				pulseOut = false;
				pulseIn = true;
			}
			
			rect.localScale = new Vector3 (currentScale, currentScale, 1);
		}
		
		else if (pulseIn && !pulseOut)
		{
			currentScale -= Time.deltaTime * 2;
			
			if (currentScale <= 1)
			{
				currentScale = 1;
				pulseIn = false;
				pulseOut = true;
			}
			
			rect.localScale = new Vector3 (currentScale, currentScale, 1);
		}
	}
}
