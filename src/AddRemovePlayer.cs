/*
 * Drives one row of a player-choice list. SetUpPanel fills in the name and star and caches the
 * scene's scroll and scene objects; ToggleAddPlayer and EditPlayer then pass the row's panel
 * number to that scroll. SetUpPanel must run first, because both later methods use the cached
 * scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class AddRemovePlayer : MonoBehaviour
{
	public GameObject nameText;
	public GameObject addedStar;
	private ChoosePlayerScroll choosePlayerScroll;
	private ChoosePlayersScene choosePlayersScene;
	private bool playerAdded;
	private int panelNo;

	public void SetUpPanel(int panelNumber, string name, bool selected)
	{
		panelNo = panelNumber;
		choosePlayerScroll = (ChoosePlayerScroll)FindObjectOfType(typeof(ChoosePlayerScroll));
		choosePlayersScene = (ChoosePlayersScene)FindObjectOfType(typeof(ChoosePlayersScene));
		
		// Only a selected row sets its star here, so an unselected row keeps whatever sprite
		// addedStar already shows.
		if (selected)
		{
			addedStar.GetComponent<Image>().sprite = choosePlayerScroll.starOn;
			playerAdded = true;
		}
		if(choosePlayersScene.usingCFont){
			
		}
		nameText.GetComponent<Text> ().text = name;


	}

	public void ToggleAddPlayer()
	{
		if (playerAdded)
		{
			playerAdded = false;
			addedStar.GetComponent<Image>().sprite = choosePlayerScroll.starOff;
		}
		else
		{
			playerAdded = true;
			addedStar.GetComponent<Image>().sprite = choosePlayerScroll.starOn;
		}
		choosePlayerScroll.TogglePlayer(panelNo, playerAdded);
	}

	public void EditPlayer()
	{
		choosePlayerScroll.EditPlayer(panelNo);
	}
	

}
