/*
 * One lifeline carousel panel. Its value picks a texture from the carousel. Values 4 to 6 map to
 * lifelineUsed entries 0 to 2 and, when touched, call ShowSongScene.UseLifeline with 0 to 2, while
 * value 3 starts PerformWithFadeOut. SetUpPanel must run before ChangePanel or OnTouch, because it
 * finds the carousel and the scene.
 */
using UnityEngine;

public class LifelinePanel : MonoBehaviour 
{
	private LifelineCarousel lifelineCarousel;
	
	private AssemblyCSharp.ShowSongScene showSongScene;

	private int panelNo;
	
	private bool touched;

	public void SetUpPanel(int lifeLine)
	{
		lifelineCarousel = (LifelineCarousel)FindObjectOfType(typeof(LifelineCarousel));
		showSongScene = (AssemblyCSharp.ShowSongScene)FindObjectOfType(typeof(AssemblyCSharp.ShowSongScene));


		panelNo = lifeLine;
		
		// The texture index equals the panel value.
		transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineCarousel.lifelineTextures[lifeLine];
		CheckLifelineStatus();
		ObjectMoved();
	}
	
	
	public void ChangePanel(int lifeline)
	{
		panelNo = lifeline;
		transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineCarousel.lifelineTextures[lifeline];
		CheckLifelineStatus();
	}
	
	
	private void ObjectMoved()
	{
		// Draw order follows depth, with child 3 layered above the others.
		int pRendO = Mathf.RoundToInt(105 - transform.position.z);

		GetComponent<Renderer>().material.renderQueue = pRendO + 3000;
		transform.GetChild(0).GetComponent<Renderer>().material.renderQueue = pRendO + 3001;
		transform.GetChild(1).GetComponent<Renderer>().material.renderQueue = pRendO + 3002;
		transform.GetChild(2).GetComponent<Renderer>().material.renderQueue = pRendO + 3001;
		transform.GetChild(3).GetComponent<Renderer>().material.renderQueue = pRendO + 3003;
	}
	
	
	private void CheckLifelineStatus()
	{
		if (panelNo != 3)
		{
			if (!lifelineCarousel.lifelineUsed[panelNo - 4])
			{
				// An unused lifeline shows texture panelNo − 4 instead; for example, an unused
				// panel 5 shows texture 1.
				transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineCarousel.lifelineTextures[panelNo - 4];
			}
		}
	}
	
	
	public void OnTouch()
	{
		if (!touched)
		{
			if (panelNo != 3)
			{
				if (!lifelineCarousel.lifelineUsed[panelNo - 4])
				{
					// On use, the panel switches to texture panelNo, the same one a used lifeline
					// shows.
					transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = lifelineCarousel.lifelineTextures[panelNo];
					showSongScene.UseLifeline(panelNo - 4);
					touched = true;
				}
			}
			
			else
			{
				showSongScene.PerformWithFadeOut();
				touched = true;
			}
		}
	}
}
