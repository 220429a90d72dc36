/*
 * One panel of the language carousel. It shows a flag texture loaded from Resources under
 * Languages/, keeps its draw order in step with its depth, and passes its language to
 * LanguageCarouselScene on the first touch.
 */
using UnityEngine;

public class LanguagePanel : MonoBehaviour 
{
	public GameObject flag;
	
	private bool touched;
	
	private string langSet;
	
	public void SetUpPanel(string language)
	{
		langSet = language;
		flag.GetComponent<Renderer>().material.mainTexture = Resources.Load("Languages/"+ language) as Texture2D;
		ObjectMoved();
	}
	
	
	private void ObjectMoved()
	{
		// Nearer panels (smaller z) get a higher queue, so they draw on top; z = 95 gives 3010 for
		// the panel and 3011 for its first two children.
		int pRendO = Mathf.RoundToInt(105 - transform.position.z);

		GetComponent<Renderer>().material.renderQueue = pRendO + 3000;
		transform.GetChild(0).GetComponent<Renderer>().material.renderQueue = pRendO + 3001;
		transform.GetChild(1).GetComponent<Renderer>().material.renderQueue = pRendO + 3001;
	}	
	
	
	public void ChangePanel(string language)
	{
		langSet = language;
		flag.GetComponent<Renderer>().material.mainTexture = Resources.Load("Languages/"+ language) as Texture2D;
	}
	
	
	public void OnTouch()
	{
		// Only the first touch is acted on; touched is never cleared.
		if (!touched)
		{
			touched = true;
			LanguageCarouselScene languageCarouselScene = (LanguageCarouselScene)FindObjectOfType(typeof(LanguageCarouselScene));
			languageCarouselScene.SetLanguage(langSet);
			languageCarouselScene.EndScene();
		}
	}
}
