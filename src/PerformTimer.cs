/*
 * Counts down whole seconds on a UI Text, one tick per second. When the count would drop below 1,
 * it stops ticking, hides the digits, shows the stop sprite and enables the PerformScene button if
 * one exists.
 */
using UnityEngine;

public class PerformTimer : MonoBehaviour 
{
	private float performTime;
	
	public GameObject digits;
	
	public Sprite stop;
	
	public bool startNow;


	// Use this for initialization
	private void Start () 
	{
		if (startNow)
		{
			SetTimer(60);
		}
	}



	public void SetTimer (float setTime)
	{
		performTime = setTime;
		digits.GetComponent<UnityEngine.UI.Text>().text = "" + performTime;
		// SetTimer(60) shows 60 and reaches 1 after 59 s; the next tick stops the timer. Each call
		// adds another repeating ReduceTimer.
		InvokeRepeating("ReduceTimer",1,1);
	}


	private void ReduceTimer ()
	{
		if (performTime > 1)
		{
			performTime --;
			digits.GetComponent<UnityEngine.UI.Text>().text = "" + performTime;
		}
		
		else
		{
			CancelInvoke();
			digits.SetActive(false);
			GetComponent<UnityEngine.UI.Image>().sprite = stop;

            AssemblyCSharp.PerformScene performScene = ((AssemblyCSharp.PerformScene)FindObjectOfType(typeof(AssemblyCSharp.PerformScene)));
			if (performScene!= null)
                performScene.EnableButton();
		}
	}
}
