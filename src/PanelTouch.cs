/*
 * Sends PanelTouched, with its panel number, to the object given in SetPanelNumber, then ignores
 * further touches for one second.
 */
using UnityEngine;

public class PanelTouch : MonoBehaviour 
{
	private GameObject master;
	
	private int panelNumber;
	
	private bool touched;
	
	public void OnTouch()
	{
		if (!touched)
		{
			touched = true;
			master.SendMessage("PanelTouched",panelNumber,SendMessageOptions.DontRequireReceiver);
			Invoke("Untouch",1);
		}
	}
	
	
	private void Untouch()
	{
		touched = false;
	}
	
	public void SetPanelNumber(GameObject reportTo, int panelNo)
	{
		panelNumber = panelNo;
		master = reportTo;
	}
}
