/*
 * Runs the end-of-game winner reveal. Start gives the game service's winner to the star, sets the
 * continue button's label in the current language and hides the fireworks. Update polls the
 * message text's animator until its "RevealStyle" integer reaches 2. DropTheStar then plays the
 * winner text's slam and cheer sounds, starts the star animation and fireworks, shows the winner's
 * name 0.2 seconds later and moves to the next scene after 5 seconds.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp {
public class EndGameScene : MonoBehaviour {
	private IGameService _gameService;
	private ILanguageService _languageService;
	public GameObject BtnContinueObject;
	public GameObject playerName;
	Animator _textAnimator;
	/// <summary>
	/// Set as soon as the drop starts, so the sounds and both delayed calls fire only on the first
	/// frame where RevealStyle is 2.
	/// </summary>
	bool _starDropped;
	public Font cFont;

	public PlayerStar Star;
	public Text Message;
	public GameObject Fireworks;
	WinnerText winnerText;

	[Inject]
	public void Construct(IGameService gameService, ILanguageService languageService)
	{
		_gameService = gameService;
		_languageService = languageService;
	}

	// Use this for initialization
	void Start () {

		winnerText = (WinnerText)FindObjectOfType (typeof(WinnerText));

		Score winner = _gameService.GetWinner ();

		Star.SetPlayer (winner.Player);
        _textAnimator = Message.GetComponent<Animator>();
        if (Prefs.GetLanguageValue() == "Czechia" | Prefs.GetLanguageValue() == "Polish" | Prefs.GetLanguageValue() == "Slovakia")
        {
        }
        BtnContinueObject.GetComponentInChildren<Text> ().text = _languageService.Language.ContinueButton;
		// The fireworks stay hidden until DropTheStar switches them on.
		Fireworks.SetActive(false);

    }

	// Update is called once per frame
	void Update () {
		if (_textAnimator.GetInteger ("RevealStyle") == 2 && !_starDropped) {
			DropTheStar ();
		}
	}

	void DropTheStar()
	{
		winnerText.PlaySlam ();
		winnerText.PlayCheers ();
		Animator starAnimtor = Star.gameObject.GetComponentInParent<Animator> ();
		starAnimtor.SetTrigger ("Start");
		Fireworks.SetActive (true);
		_starDropped = true;
		// Invoke looks methods up by name, so renaming TurnOnPlayerName or MoveToNextScene stops
		// these delayed calls without any compile error.
		Invoke ("TurnOnPlayerName", 0.2f);
		Invoke ("MoveToNextScene", 5f);
	}

	void TurnOnPlayerName()
	{
		Score winner = _gameService.GetWinner ();
	    if (Prefs.GetLanguageValue() == "Czechia" | Prefs.GetLanguageValue() == "Polish" | Prefs.GetLanguageValue() == "Slovakia")
	    {
        }
		playerName.GetComponentInChildren<Text> ().text = winner.Player.Name;
		playerName.SetActive (true);
	}

	void MoveToNextScene()
	{
		SceneNavigation scene = (SceneNavigation)FindObjectOfType (typeof(SceneNavigation));
		scene.OptionOne ();
	}
}

}
