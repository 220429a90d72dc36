/*
 * Links a selectable object to a LifelineScene; InitObject must set the scene and the lifeline
 * number before SelectLifeline forwards that number.
 */
using UnityEngine;
using AssemblyCSharp;

public class LifelineSelect : MonoBehaviour 
{
	private int lifelineNo;
	
	private LifelineScene lifelineScene;
	
	public void InitObject(LifelineScene masterObject, int lifelineNoToSet)
	{
		lifelineScene = masterObject;
		lifelineNo = lifelineNoToSet;
	}
	
	public void SelectLifeline()
	{
		lifelineScene.UseLifeline(lifelineNo);
	}
}
