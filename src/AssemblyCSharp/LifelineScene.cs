/*
 * Lets the current player pick one of the round's lifelines. Start fetches them from the game
 * service, shows the first lifeline's player name and lays out one prefab instance per lifeline
 * across the screen. Each instance's LifelineSelect receives this scene and its index. When it
 * reports that index through UseLifeline, the choice goes to the game service and the lifeline's
 * action name decides which scene comes next.
 */
using AssemblyCSharp;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp {

public class LifelineScene : MonoBehaviour {

    
    private IGameService _gameService;

	public GameObject lifelinePrefab;
	public GameObject playerName;

    public IList<Lifeline> Lifelines { get; set; }

    [Inject]
    public void Construct(IGameService gameService)
    {
        _gameService = gameService;

        if(_gameService == null)
        {
            Debug.Log("Game service is null");
        } else
        {
            Debug.Log("Game service constructed");
        }
    }

    // Use this for initialization
    void Start () {

        Lifelines = _gameService.GetRoundLifelines();
        // Assumes the list is non-empty, and the name shown for the whole set comes from entry 0.
        playerName.GetComponent<Text>().text = Lifelines[0].Player.Name;
        BuildLifelines(Lifelines.Count);

	}

    public void UseLifeline(int lifelineIndex)
    {

        var selectedLifeline = Lifelines[lifelineIndex];

        _gameService.UseLifeline(selectedLifeline);

        SceneNavigation scene = (SceneNavigation)FindObjectOfType(typeof(SceneNavigation));
        if (scene != null)
        {
            // Action names must match exactly. Any other name still records the lifeline but does
            // not navigate.
            switch (selectedLifeline.ActionName)
            {
                case "Spin again":
                    {
                        scene.OptionThree();
                    }
                    break;
                case "Group song":
                    {
                        scene.OptionOne();
                    }
                    break;
                case "Shuffle song":
                    {
                        scene.OptionFour();
                    }
                    break;
            }
        }
    }


	/// <summary>
	/// Despite the parameter name, Start passes the number of lifelines.
	/// </summary>
	private void BuildLifelines(int playerCount)
	{

		float oneThirdWidth = Screen.width / 3f;
		float halfOfOneThird = oneThirdWidth / 2f;
		float fullWidthOfSet = oneThirdWidth * playerCount;
		float screenHeightCenter = Screen.height / 2f;
		float screenWidthCenter = Screen.width / 2f;
		// xPos is the centre of the rightmost slot. For a 900-wide screen and 3 lifelines: one
		// third is 300, half of that is 150, the full set is 900 wide, and xPos is 450 + 450 - 150
		// = 750. The loop then places the entries at 750, 450 and 150, so the set is centred and
		// index 0 sits on the right.
		float xPos = screenWidthCenter + (fullWidthOfSet / 2f) - halfOfOneThird;

        for (int i = 0; i < playerCount; i++) {

			GameObject czStepObject = GameObject.Instantiate<GameObject>(lifelinePrefab, GameObject.Find("Canvas").transform, false) as GameObject;
			czStepObject.GetComponent<RectTransform>().position = new Vector3(xPos - oneThirdWidth * i, screenHeightCenter, 0f);

            czStepObject.GetComponentInChildren<Text>().text = Lifelines[i].ActionName;
			LifelineSelect select = czStepObject.GetComponent<LifelineSelect>();
			select.InitObject(this, i);
		}
	}
}

}
