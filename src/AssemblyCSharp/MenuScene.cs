/*
 * Runs the main menu. On Start it keeps the screen awake, replays background music if a
 * PlayBackgroundAudio exists, labels the buttons in the current language and may show a gyroscope
 * warning. Play goes through NavigatePlayGame. If the stored playlist has no songs, it sets the
 * master script's playlistEmpty flag and opens the music picker, whose close callback can then
 * carry on into the game. Otherwise it changes scene through the background audio object's
 * NextSceneWithoutFade.
 */
using System.Linq;
using AssemblyCSharp;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp {
public class MenuScene : MonoBehaviour
{

    private IPlaylistService _playlistService;
    private ILanguageService _languageService;
    public Font cFont;
    public GameObject BtnPlaylistObject;
    public GameObject BtnPlayGameObject;
    PlayBackgroundAudio _playBackgroundAudio;
    MasterScript _masterScript;

    [Inject]
    public void Construct(IPlaylistService playlistService, ILanguageService languageService)
    {
        _playlistService = playlistService;
            _languageService = languageService;
     }

    private void Start()
    {

        //set display to stay awake all the time on mobile
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Start and NavigatePlayGame use this without a null check, so a MasterScript must be
        // present in the scene.
        _masterScript = (MasterScript)FindObjectOfType(typeof(MasterScript));

        _playBackgroundAudio = (PlayBackgroundAudio)FindObjectOfType(typeof(PlayBackgroundAudio));
        if (_playBackgroundAudio != null)
        {
            _playBackgroundAudio.ReplayMusic();
        }
        
        if (Prefs.GetLanguageValue() == "Czechia" | Prefs.GetLanguageValue() == "Polish" | Prefs.GetLanguageValue() == "Slovakia")
        {
        }

        BtnPlaylistObject.GetComponentInChildren<Text>().text = _languageService.Language.Playlist;
        BtnPlayGameObject.GetComponentInChildren<Text>().text = _languageService.Language.PlayGame;


        // The flag lives on MasterScript, so the warning appears at most once for that object's
        // lifetime rather than on every visit to the menu.
        if (!_masterScript.GyroWarningIssued)
        {
             CheckForGyro();
        }
    }

    public void NavigatePlayGame()
    {
        Playlist playlist = _playlistService.Get();
        
        // A null playlist, a null song list and zero songs are all treated as empty.
        if (playlist == null || playlist.Songs == null || !playlist.Songs.Any())
        {
            Debug.Log("No playlist setup, navigating to playlist scene");
            _masterScript.playlistEmpty = true;
            DoPlaylistSettings();
        }
        else
        {
            DoPlayGame();
        }
    }

    public void DoPlaylistSettings()
    {
        MenuSceneMusicPicker menuSceneMusicPicker = (MenuSceneMusicPicker) GameObject.FindObjectOfType(typeof(MenuSceneMusicPicker));
        menuSceneMusicPicker.OpenMusic();
    }

    public void DoLanguageSettings()
    {
        // Unlike Start, this and DoPlayGame call _playBackgroundAudio without checking it for
        // null.
        _playBackgroundAudio.NextSceneWithoutFade(NavigateOptions.OptionThree);
    }


    public void DoPlayGame()
    {
        _playBackgroundAudio.NextSceneWithoutFade(NavigateOptions.OptionOne);
    }

    private void CheckForGyro()
    {
        // Warns when the hardware reports no gyroscope or when the master script has flagged the
        // device as lacking one. The dialog callback only logs.
        if (SystemInfo.supportsGyroscope==false || _masterScript.deviceHasNoGyro)
        {
            _masterScript.GyroWarningIssued = true;
            MobileNativePopups.OpenAlertDialog(_languageService.Language.GyroWarning, string.Empty, "OK",
                () => { Debug.Log("No gyro detected - displaying warning!"); });
        }
    }
}

}
