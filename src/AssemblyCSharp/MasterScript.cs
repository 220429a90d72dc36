/*
 * Persistent game controller that maps each MasterState to a scene and loads it. Start marks it
 * DontDestroyOnLoad and moves to Menu. Scenes then call EnterState, usually through
 * SceneNavigation, whose Start calls SceneLoaded to stop the loading spinner. The injected game
 * service supplies the saved state for ContinueGame and tells Spin whether all rounds are done.
 * Entering Perform removes the audio source, and entering Score adds a fresh looping one.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace AssemblyCSharp
{
	public class MasterScript : MonoBehaviour
  {
    #region "Variables"
    /// <summary>
    /// Assigned by Construct, so it is null until injection has run.
    /// </summary>
    IGameService _gameService;

    public MasterState masterState;
    public MasterState lastMasterState;

    //These need to be in the scene so they persist between scene loads

    public AudioSource audioSource;

    public bool playlistEmpty;

    public bool GyroWarningIssued;

    public bool deviceHasNoGyro;

    #endregion "Variables"

    /// <summary>
    /// Zenject calls this method-injection point and passes in the IGameService bound in
    /// SetupInstaller.
    /// </summary>
    [Inject]
    public void Construct(IGameService gameService)
    {
      _gameService = gameService;
    }

    void Start()
    {
      masterState = MasterState.Initialise;
      // Keeps this object, with its state and audio, alive across every later
      // SceneManager.LoadScene.
      DontDestroyOnLoad(gameObject);

      deviceHasNoGyro = false;

      audioSource = GetComponent<AudioSource>();
      nativeAudioManager.setAudioOutput();

      EnterState(MasterState.Menu);
    }

    /// <summary>
    /// The previous state is saved before it is overwritten. StartNewGame, ContinueGame and a
    /// finished Spin recurse with no scene name, so only the inner call loads a scene. For example,
    /// StartNewGame leaves lastMasterState as StartNewGame and masterState as ChoosePlayers.
    /// </summary>
    public void EnterState(MasterState state)
    {
      lastMasterState = masterState;
      masterState = state;

      var sceneName = string.Empty;

      switch (state)
      {
        case MasterState.Menu:
          sceneName = "Menu";
          break;
        case MasterState.Settings:
          sceneName = "Settings";
          break;
        case MasterState.EditPlayerName:
          sceneName = "EditPlayerNames";
          break;
        case MasterState.StartNewGame:
          EnterState(MasterState.ChoosePlayers);
          break;
        case MasterState.ContinueGame:
          var savedMasterState = _gameService.GetSavedMasterState();
          Debug.Log("Continuing Game at state " + savedMasterState);
          EnterState(savedMasterState);
          break;
        case MasterState.ChooseRounds:
          sceneName = "ChooseRounds";
          break;
        case MasterState.SelectPlayer:
          sceneName = "SelectPlayer";
          break;
        case MasterState.ShowSong:
          sceneName = "ShowSong";
          break;
        case MasterState.Lifeline:
          sceneName = "Lifeline";
          break;
        case MasterState.Perform:
          sceneName = "Perform";
          // After this call the audioSource field still points at the destroyed component until
          // Score assigns a new one.
          DestroyAudioSource();
          break;
        case MasterState.Score:
          sceneName = "Score";
          // The clip is loaded from Resources but not started here, because playOnAwake is false
          // and Play is not called.
          audioSource = gameObject.AddComponent<AudioSource>();
          audioSource.loop = true;
          audioSource.playOnAwake = false;
          audioSource.clip = (AudioClip)Resources.Load("punky_clipped");
          break;
        case MasterState.Playlist:
          sceneName = "Playlist";
          break;
        case MasterState.EndGame:
          sceneName = "EndGame";
          break;
        case MasterState.Winner:
          sceneName = "Winner";
          break;
        case MasterState.Spin:
          if (_gameService.IsRoundsComplete())
          {
            EnterState(MasterState.EndGame);
          }
          else
          {
            sceneName = "Spinning";
          }
          break;
        case MasterState.EditPlayerPic:
          sceneName = "EditPlayerPics";
          break;
        case MasterState.Language:
          sceneName = "LanguageCarousel";
          break;
        case MasterState.ChoosePlayers:
          sceneName = "ChooseGamePlayers";
          break;
        case MasterState.AcceptPlayerPic:
          sceneName = "AcceptPlayerPic";
          break;
        // Unmapped states, including Initialise, fall back to Menu, and the recorded state is
        // corrected to match.
        default:
          masterState = MasterState.Menu;
          sceneName = "Menu";
          break;
      }
      // Empty only after a branch that recursed, when the inner call has already started the load.
      if (string.IsNullOrEmpty(sceneName))
      {
        Debug.Log("No scene name provided, not navigating on this pass of EnterState");
      }
      else
      {
        Debug.Log("Navigating to scene: " + sceneName);
        StartCoroutine(crLoadNextScene(sceneName));
      }
    }

    public void DestroyAudioSource()
    {
      Destroy(GetComponent<AudioSource>());
    }

    /// <summary>
    /// The spinner is started, then one frame is awaited so it can be shown before LoadScene
    /// replaces the current scene.
    /// </summary>
    IEnumerator crLoadNextScene(string sceneName)
    {
      Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
      Handheld.StartActivityIndicator();
      yield return new WaitForEndOfFrame();

      SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// SceneNavigation.Start calls this in each newly loaded scene, which ends the spinner started
    /// in crLoadNextScene.
    /// </summary>
    public void SceneLoaded()
    {
      Handheld.StopActivityIndicator();
    }

    /// <summary>
    /// Forwards the finished video export to a WinnersJourneyScene if one exists. Otherwise it only
    /// logs. The message argument is not read.
    /// </summary>
    public void PluginVideoSavedCompletionHandler(string message)
    {
      var findObjectOfType = GameObject.FindObjectOfType<WinnersJourneyScene>();
      if(findObjectOfType != null)
      {
        Debug.Log("Sending Video Saved Completion To Winners Journey Scene");
        findObjectOfType.VideoExportFinished();
      }
      else
      {
        Debug.Log("Winners journey scene not active, but video save is complete");
      }
    }
  }
}
