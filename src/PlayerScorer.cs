/*
 * On touch, reports its score to the nearest ScrollUDSelectPanel on this object or its parents,
 * then ignores touches for one second.
 */
using UnityEngine;

public class PlayerScorer : MonoBehaviour 
{
	public int score;
	
	private bool touched;
	
	public void OnTouch()
	{
		if (!touched)
		{
			touched = true;
			Debug.Log("touch");
			Invoke("Untouch",1);
			ScrollUDSelectPanel scrollUDSelectPanel = GetComponentInParent<ScrollUDSelectPanel>();
			if (scrollUDSelectPanel!=null)
            {
                scrollUDSelectPanel.ReportScore(score);
            }
		}
	}
	
	private void Untouch()
	{
		touched = false;
	}
}
