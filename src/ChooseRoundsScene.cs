/*
 * Lets the user pick a number of rounds from a carousel, stores it in Prefs as text and starts a
 * new game. Start labels the back button and builds the carousel panels from the saved rounds
 * value and localized text. EndScene only sets fields on the background audio object.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using AssemblyCSharp;

public class ChooseRoundsScene : MonoBehaviour
{
    private ILanguageService _languageService;
    private IGameService _gameService;
    [Inject]
    public void Construct(ILanguageService languageService, IGameService gameService)
    {
        _languageService = languageService;
        _gameService = gameService;
    }
    public GameObject BackButtonObject;

    public Font cFont;

    // Use this for initialization
    void Start()
    {
        RoundsCarousel roundsScroll = FindObjectOfType(typeof(RoundsCarousel)) as RoundsCarousel;

        BackButtonObject.GetComponentInChildren<Text>().text = _languageService.Language.BackButton;    //sets the back button text on the activate game screen

        roundsScroll.BuildsPanels(Prefs.GetRoundsValue(), _languageService.Language.RoundsCarousel);
    }


    public void SetRounds(int rounds)
    {
        // Concatenating with an empty string turns the int into text, e.g. 5 becomes "5", because
        // Prefs stores rounds as a string.
        string timeLimitText = string.Empty + rounds;
        Prefs.SetRoundsValue(timeLimitText);
        Debug.Log("Set number of rounds to: " + timeLimitText);

        _gameService.StartNewGame();
    }

    public void EndScene()
    {
        PlayBackgroundAudio BGAudio = FindObjectOfType(typeof(PlayBackgroundAudio)) as PlayBackgroundAudio;

        // This method does no navigation itself; it only sets the fade flag and OptionOne on
        // PlayBackgroundAudio.
        BGAudio.FadeOutStarted = true;
        BGAudio.NavigateOption = NavigateOptions.OptionOne;
    }
}
