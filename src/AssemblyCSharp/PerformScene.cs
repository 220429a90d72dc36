/*
 * Runs a live performance. Start plays the round's song through the native player, works out the
 * fade rate and shows the seek button. When the webcam reports it is showing, the loading logo
 * fades away, a random video effect starts, the timer is set and the stop button and song end are
 * scheduled. SongFinished stops music and effects, plays a cheer and starts the fade back. Once
 * the logo is opaque and the cheer has ended, Update asks the camera feed to stop, and
 * WebCamFinished destroys the given object and navigates on.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp {
public class PerformScene : MonoBehaviour
{
	private IGameService _gameService;
    public GameObject _btnStop;
    public GameObject timer;
    public GameObject seekButton;
    public GameObject seekImage;
    public Sprite buttonUnpressed;
    public Sprite buttonPressed;
    private float xPos;
    public Song Song;

    private AudioSource _cheersAudioSource;

    public Image loadingLogo;
    public float fadeOutTime;
    public float fadeMultiplier;
    /// <summary>
    /// Seconds of song the performance can still use: 60 minus the time since Start, plus 5. For
    /// example, 20 seconds after Start it is 45. It is passed to the native player's seek and
    /// canSeek.
    /// </summary>
    private float _maximumTimeLeftInPerformance;
	private float _startTime;
	/// <summary>
	/// Set 3 seconds after Start. Until then Update does not ask the player whether it can seek.
	/// </summary>
	private bool _timeHasPassedToLetMusicPlayerStart;
    private bool fadeIn;
    private bool fadeOut;
    /// <summary>
    /// SongFinished is public and is also invoked after 60 seconds. This flag makes any later call
    /// skip the stop sequence.
    /// </summary>
    public bool _songStopped;
    private bool pressed;
    private bool moveButton;
    private bool _seekUnavailable;
    SceneNavigation _scene;
    VideoEffectsControl videoEffectsControl;

    [Inject]
    public void Construct(IGameService gameService)
    {
        _gameService = gameService;
    }

    // Use this for initialization
    private void Start()
    {
        this.Song = _gameService.GetRoundSong();

        nativeMusicPlayerManager.playSong(this.Song.DeviceId);
        // Alpha rises from 0 to 1 in fadeOutTime seconds; for example, 2 seconds gives 0.5 per
        // second. The public fadeMultiplier value is overwritten here.
        fadeMultiplier = 1.0f / fadeOutTime;  //  Use this to fade at required speed

        videoEffectsControl = (VideoEffectsControl)FindObjectOfType(typeof(VideoEffectsControl));

        SeekButtonToggle(true);

		Invoke ("SetTimeHasPassedToLetMusicPlayerStart", 3.0f);

		_startTime = Time.time;
    }

    public void EnableButton()
    {
        _btnStop.SetActive(true);
    }

    public void SongFinished()
    {
        if (!_songStopped)
        {
            _btnStop.SetActive(false);
            fadeOut = true; ;

            nativeMusicPlayerManager.stopSong();
            nativeAudioManager.setAudioOutput();
            Debug.Log("Song Stopped");

            // The cheer source exists only after this runs. fadeOut is set only in SongFinished,
            // so Update's isPlaying check is never reached before then.
            _cheersAudioSource = gameObject.AddComponent<AudioSource>();
            _cheersAudioSource.loop = false;
            _cheersAudioSource.clip = (AudioClip)Resources.Load("cheers_clipped");
            _cheersAudioSource.Play();
            
            _scene = FindObjectOfType<SceneNavigation>();
            
            videoEffectsControl.StopEffects();

        }
        _songStopped = true;
    }

    private void StopScene()
    {
        
        CaptureCameraFeed captureCameraFeed = (CaptureCameraFeed)FindObjectOfType (typeof(CaptureCameraFeed));
        captureCameraFeed.StopWebCam (this.gameObject);

    }

    public void WebCamFinished(GameObject objectToDestroy)
    {
        Destroy (objectToDestroy);

        // _scene is assigned only in SongFinished. This path runs only after the fade-out that
        // SongFinished starts, so _scene is already set.
        _scene.OptionOne();
    }

    public void WebCamShowing()
    {
        fadeIn = true;
        videoEffectsControl.TriggerRandomEffect();

        // On a device the stop button appears after 30 seconds, elsewhere after 2. The song ends
        // at 60 seconds in both cases.
        if (PlatformHelpers.IsOnDevice()) {
            timer.GetComponent<PerformTimer> ().SetTimer (30.0f);
            Invoke ("EnableButton", 30.0f);
            Invoke ("SongFinished", 60.0f);
        } else {
            timer.GetComponent<PerformTimer> ().SetTimer (2.0f);
            Invoke ("EnableButton", 2.0f); 
            Invoke ("SongFinished", 60.0f);
        }
    }


    // Update is called once per frame
    private void Update()
    {
        if (PlatformHelpers.IsOnDevice())
        {
			float elapsedTime = Time.time - _startTime;
			_maximumTimeLeftInPerformance = 60f - elapsedTime + 5f; //allow 5 seconds as we may not have started immediately on completion of webcam
        } else {
			float emulatorElapsedTime = Time.time - _startTime;
			_maximumTimeLeftInPerformance = 60f - emulatorElapsedTime + 5f; //allow 5 seconds as we may not have started immediately on completion of webcam
        }


        //fade in and out loading image
        if (fadeIn && !fadeOut)
        {
            // Fade-in lowers alpha by deltaTime each frame, so going from opaque takes about one
            // second. Each fade runs only while the other flag is off.
            if (loadingLogo.color.a > 0)
            {
                loadingLogo.color = new Color(0, 0, 0, loadingLogo.color.a - Time.deltaTime);
            }
            else
            {
                fadeIn = false;
            }
            
        }

        if (fadeOut && !fadeIn)
        {
            if (loadingLogo.color.a < 1)
            {
                loadingLogo.color = new Color(0, 0, 0, loadingLogo.color.a + Time.deltaTime*fadeMultiplier);
            }
            else
            {
                //If we've faded out but the cheer is still playing, wait until it's finished.
                if (!_cheersAudioSource.isPlaying)
                {
                    fadeOut = false;
                    StopScene();
                }
            }

        }


        if (moveButton)
        {
            //move the image off the screen
            Vector3 newPos = seekImage.GetComponent<RectTransform>().position;
            Debug.Log(newPos);

            // Slides the seek image right at 100 units per second. Past x 130 it returns to the
            // saved position, resets the pressed state and hides the button and image.
            newPos.x +=  (Time.deltaTime * 100);


            if (newPos.x > 130)
            {
                newPos.x = xPos;
                moveButton = false;
                pressed = false;
                seekImage.GetComponent<Image>().sprite = buttonUnpressed;
                SeekButtonToggle(false);
            }

            seekImage.GetComponent<RectTransform>().position = newPos;
        }

		// Once MoveSeekOut marks seeking unavailable, this per-frame check stops.
		if (!_seekUnavailable && _timeHasPassedToLetMusicPlayerStart) 
		{
				if (!nativeMusicPlayerManager.canSeek (_maximumTimeLeftInPerformance)) 
				{
					MoveSeekOut ();
				}
		}
	}

    private void SeekButtonToggle(bool onOff)
    {
       seekButton.SetActive(onOff);
       seekImage.SetActive(onOff);
    }

    public void SeekButtonPressed()
    {
        // pressed blocks repeat presses until MoveSeekOut or the end of the slide-out resets it.
        if (!pressed)
        {
            pressed = true;
            seekImage.GetComponent<Image>().sprite = buttonPressed;
            nativeMusicPlayerManager.seek(_maximumTimeLeftInPerformance);
            Invoke("MoveSeekOut", 0.5f);
        }
    }

    /// <summary>
    /// Checked again half a second after a seek. If seeking is still possible the button is
    /// restored; otherwise its x is saved and the slide-out starts.
    /// </summary>
    private void MoveSeekOut()
    {
			if(nativeMusicPlayerManager.canSeek(_maximumTimeLeftInPerformance))
			{
				//seek
				pressed = false;
				seekImage.GetComponent<Image>().sprite = buttonUnpressed;
			} else
			{
				//get out of the way
				xPos = seekImage.GetComponent<RectTransform>().position.x;
				moveButton = true;
				_seekUnavailable = true;
				Debug.Log ("Seek - can't seek, moving it out of the way");
			}
    }

	private void SetTimeHasPassedToLetMusicPlayerStart() {
		_timeHasPassedToLetMusicPlayerStart = true;
	}

}

}
