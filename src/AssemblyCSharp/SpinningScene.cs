/*
 * Runs the spin-the-phone round. Start begins a round on the game service, shows the round number
 * and prompts, and picks gyro mode or, without a gyroscope, a manual spin button. In gyro mode,
 * Update reads the phone's rotation rate each frame and turns it into click timing, click pitch
 * and logo rotation. It advances a set of flags from started, to moved far enough to start, to far
 * enough to finish, to stopping and finished. In button mode, StartStopSpin and RotateWithoutGyro
 * spin the logo at a fixed rate until it is near upright. Both modes end by playing the stopped
 * sound and, once that has finished, navigating with SceneNavigation.OptionOne.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace AssemblyCSharp
{
    public class SpinningScene :  MonoBehaviour
    {
        private IGameService _gameService;
        private ILanguageService _languageService;
        

        public GameObject EndSpinButton;

        public GameObject Logo;
        public GameObject AudioSource;
        public AudioClip AudioClipClick;
        public AudioClip AudioClickStopped;
        public GameObject RoundNo;
        public GameObject SpinNow;
        public GameObject spinButton;

        /// <summary>
        /// Gyro spin flags. Apart from spinningStarted, which is reset when a turn dies before 90
        /// degrees, they only move forward until ResetSpinner clears them.
        /// </summary>
        private bool spinningStarted = false;
        private bool spinningStopping = false;
        private bool spinningFinished = false;
        private bool spinningMovedFarEnoughToFinish = false;
        public bool spinningMovedFarEnoughToStart = false;
        /// <summary>
        /// Finish-sound handshake: playFinishedSound asks for the stopped clip,
        /// finishedSoundPlaying marks that it has started and finishedSoundPlayed marks that it is
        /// done, which ends the scene.
        /// </summary>
        private bool playFinishedSound = false;
        private bool finishedSoundPlaying = false;
        private bool finishedSoundPlayed = false;
        private bool hasGyro = false;
        /// <summary>
        /// Button-mode state: startedManually is set by the first StartStopSpin press and
        /// stopSpinnerNow by the second.
        /// </summary>
        private bool startedManually = false;
        private bool stopSpinnerNow = false;

        /// <summary>
        /// nextActionTime is the earliest time the next click may play; period is the gap between
        /// clicks, recomputed on every gyro frame.
        /// </summary>
        float nextActionTime = 0.0f;
        float period = 0.0f;
        float spinSpeedAdjusted = 0.0f;
        /// <summary>
        /// Rotation in degrees accumulated since the spin started, compared with the 90 and 180
        /// thresholds in Update.
        /// </summary>
        float degreesMoved = 0.0f;
        float Sensitivity = 0.02f; //The minimum gyroscope sensor reading to trigger a spin
        float clicksPerRevolution = 60f; //This lets you set the base ticks per spin, i.e. the click sound speed

        private AudioSource Audio;
        private AnimateLogo _logoAnimate;

        float spinSpeed = 750f; //This lets you adjust how fast the roulette spins at max speed
        float minimumSpinSpeed = 400f; //this shouldn't be altered unless absolutely necessary. low ambient noises may cause continual spinning.

        /// <summary>
        /// Absolute rotation rate in radians per second; once stopping begins it is no longer read
        /// from the gyro, so the last value is reused.
        /// </summary>
        float y = 0; // Velocity around the y axis
        bool spinShown = false;
        private MasterScript masterScript;

        public Font cFont;
        [Inject]
        public void Construct(IGameService gameService, ILanguageService languageService)
        {
            _gameService = gameService;
            _languageService = languageService;
        }

        void Start()
        {
            masterScript = FindObjectOfType(typeof(MasterScript)) as MasterScript;

            Debug.Log("Spin phone scene entered");
            // StartRound is called once per scene entry, and its return value is the number shown
            // in the round prompt.
            int roundNumber = _gameService.StartRound();

            if (Prefs.GetLanguageValue() == "Czechia" || Prefs.GetLanguageValue() == "Polish" || Prefs.GetLanguageValue() == "Slovakia")
            {
            }

            RoundNo.GetComponent<Text>().text = _languageService.Language.RoundSpinPrompt + " " + roundNumber;
            SpinNow.GetComponent<Text>().text = _languageService.Language.SpinNowPrompt;

            _logoAnimate = this.Logo.GetComponent<AnimateLogo>();

            // Enabled before the support check; whether the readings are used depends on hasGyro
            // below.
            Input.gyro.enabled = true;
            RoundNo.SendMessage("ZoomNow");
            Audio = AudioSource.GetComponent<AudioSource>();

            // Button mode is chosen when the platform reports no gyroscope or MasterScript marks
            // the device as having none; only the else branch sets hasGyro, so Update takes the
            // gyro path only then.
            if (!SystemInfo.supportsGyroscope || masterScript.deviceHasNoGyro)
            {
                // no gyroscope exists
                spinButton.SetActive(true);
                spinButton.GetComponentInChildren<Text>().text = _languageService.Language.SpinNowPrompt;
            }
            else
            {
                hasGyro = true;
            }

            if (PlatformHelpers.IsNotOnDevice())
            {
                EndSpinButton.SetActive(true);
            }

          

        }

        /// <summary>
        /// Starts the logo animation; LogoSpun below turns it off again and zooms the spin-now
        /// prompt.
        /// </summary>
        public void RoundZoomFinished()
        {
            _logoAnimate.AnimateNow();
        }

        public void LogoSpun()
        {
            _logoAnimate.TurnOff();
            SpinNow.SendMessage("ZoomNow");
        }

        void Update()
        {
            // are we playing the finish sound
            if (playFinishedSound && !finishedSoundPlaying)
            {
                // Finish sound: waits until any click still playing has ended, then plays the
                // stopped clip at normal pitch; when that clip has also ended, finishedSoundPlayed
                // ends the scene at the bottom of Update.
                if (!Audio.isPlaying)
                {
                    finishedSoundPlaying = true;
                    Audio.pitch = 1f;

                    Audio.PlayOneShot(AudioClickStopped);
                }
            }
            else if (playFinishedSound && finishedSoundPlaying && !Audio.isPlaying)
            {
                finishedSoundPlayed = true;
            }

            if (hasGyro)
            {
                // play tick sound
                if (Time.time > nextActionTime)
                {
                    // Click timing uses the period computed later in the previous frame; while it
                    // is 0, a click may play on every frame in which the audio source is idle.
                    nextActionTime = Time.time + period;
                    //if we haven't finished, then play the tick
                    if (spinningMovedFarEnoughToStart && !spinningFinished && !Audio.isPlaying)
                    {
                        Audio.PlayOneShot(AudioClipClick);
                    }
                }

                //We use unbiased rotation so that slow oscillations don't confuse the sensor 
                if (!spinningStopping)
                {
                    // Only the y axis is used and its sign is dropped below, so turning either way
                    // counts the same.
                    y = -Input.gyro.rotationRateUnbiased.y;
                }
                //All this does is convert the rotation to degrees, then divide it by the tick speed.
                if (y < 0)
                {
                    y = y * (-1);
                }

                // Example: y = 2π rad/s gives 360 degrees per second, one second per turn and a
                // period of 1/60 ≈ 0.017 s between clicks. With y = 0 the division gives float
                // infinity, which the 0.5 s cap below turns into the slowest click rate.
                float degreesPerSecond = y * Mathf.Rad2Deg;

                float secondsPerRotation = 360f / degreesPerSecond;
                period = secondsPerRotation / clicksPerRevolution;

                //This modifies the pitch of the sound depending on how fast it is rotating, but maxes out to prevent ear-shattering revolutions.
                float pitch = 1f * y; //This multiplier does not have to be the same as the tick speed multiplier: this pitch adjustment is cosmetic, ticks are game mechanics.
                // Pitch follows y, clamped to 0.7–2 while spinning and to 0.5–2 once stopping;
                // e.g. y = 1.5 gives pitch 1.5, and y = 0.1 gives 0.7, or 0.5 when stopping.
                if (pitch > 2f)
                {
                    pitch = 2f;
                }

                if (pitch < 0.7f && !spinningStopping)
                {
                    pitch = 0.7f;
                }

                if (pitch < 0.5f)
                {
                    pitch = 0.5f;
                }
                Audio.pitch = pitch;

                if (!spinningStarted)
                {
                    period = 0f;
                }

                //The maximum time between ticks shouldn't exceed half a second, otherwise the slower ticks start sounding weird. 
                if (period > .5f)
                {
                    period = 0.5f;
                }

                if (period < 0f)
                {
                    period = 0f;
                }

                // Above the threshold the phone counts as turning; degrees only accumulate from
                // the frame after spinningStarted is set, and they stop accumulating once 180 is
                // passed.
                if (y > Sensitivity)
                {
                    if (spinningStarted && !spinningMovedFarEnoughToFinish)
                    {
                        degreesMoved = degreesMoved + degreesPerSecond * Time.deltaTime;
                        // The 180 check runs first and the 90 check only while still under 180;
                        // e.g. at 60 degrees per second the start flag is set after about 1.5 s
                        // and the finish flag after about 3 s.
                        if (degreesMoved > 180)
                        {
                            spinningMovedFarEnoughToFinish = true;
                            Debug.Log("Moved far enough To Finish");
                        }
                        if (!spinningMovedFarEnoughToFinish && degreesMoved > 90)
                        {
                            spinningMovedFarEnoughToStart = true;
                            Debug.Log("Moved far enough To Start");
                        }
                    }
                    if (!spinningStarted)
                    {
                        spinningStarted = true;
                        Debug.Log("Spinning started");
                    }

                    if (spinningMovedFarEnoughToStart && !spinningStopping)
                    {
                        _logoAnimate.StopAllAnim();
                        SpinNow.SetActive(false);
                        
                        // Logo speed is 750 × y degrees per second clamped to 400–750; e.g. y =
                        // 0.8 gives 600, and y = 0.3 gives 225, which is raised to 400.
                        spinSpeedAdjusted = spinSpeed * y;
                    if (spinSpeedAdjusted > spinSpeed)
                        {
                            spinSpeedAdjusted = spinSpeed;
                        }

                    if (spinSpeedAdjusted < minimumSpinSpeed)
                    {
                        spinSpeedAdjusted = minimumSpinSpeed;
                    }

                    float moveAngle = spinSpeedAdjusted * Time.deltaTime;
                    Logo.transform.Rotate(0, 0, moveAngle * (-1));
                    }

                }
                else
                {
                    // A turn that falls below the threshold before reaching 90 degrees is
                    // discarded, and counting starts again from zero.
                    if (spinningStarted && !spinningMovedFarEnoughToStart)
                    {
                        degreesMoved = 0;
                        spinningStarted = false;
                    }
                    // Stopping begins only when the phone comes to rest after passing 180 degrees;
                    // between 90 and 180 degrees the logo keeps coasting at its last speed
                    // instead.
                    if (spinningMovedFarEnoughToStart && !spinningStopping && spinningMovedFarEnoughToFinish)
                    {
                        spinningStopping = true;
                        Debug.Log("Spinning Stopping");
                    }
                    if (spinningMovedFarEnoughToStart && !spinningMovedFarEnoughToFinish)
                    {

                        float moveAngle = spinSpeedAdjusted * Time.deltaTime;
                        Logo.transform.Rotate(0, 0, moveAngle * (-1));

                    }

                }

                if (spinningStopping && !spinningFinished)
                {
                    // While stopping, the logo keeps turning at the last speed until it wraps past
                    // 0 degrees. With a step of 6.4 degrees, z = 355 leaves 5 degrees to 360,
                    // which is less than the step, so the spin finishes within one step of
                    // upright. If the two are exactly equal, neither branch runs and the check
                    // repeats next frame.
                    float difference = Logo.transform.eulerAngles.z;

                    float moveAngle = spinSpeedAdjusted * Time.deltaTime;

                    if ((360 - difference) > moveAngle)
                    {
                        Logo.transform.Rotate(0, 0, (moveAngle) * (-1));
                    }
                    else if ((360 - difference) < moveAngle)
                    {
                        Logo.transform.Rotate(0, 0, 0);
                        Debug.Log("Spinning Finished");
                        spinningFinished = true;
                        playFinishedSound = true;
                    }
                }
            }
            else
            {
                // device doesnt have gyro
                if (spinningMovedFarEnoughToStart)
                {
                    // Button mode: rotation and clicks only happen after the first StartStopSpin
                    // press has set the start flag.
                    RotateWithoutGyro();
                }
            }


            // Checked every frame in both modes, so the scene navigates as soon as the stopped
            // clip has finished.
            if (finishedSoundPlayed)
            {
                StopScene();
            }
        }

        private void StopScene()
        {
            SceneNavigation _sceneNavigation = FindObjectOfType<SceneNavigation>();
            _sceneNavigation.OptionOne();
        }

        /// <summary>
        /// Clears the gyro spin flags, the finish-sound flags and the degree count;
        /// startedManually, stopSpinnerNow, y and the last logo speed keep their values.
        /// </summary>
        public void ResetSpinner()
        {
            spinningStarted = false;
            spinningStopping = false;
            spinningFinished = false; ;
            spinningMovedFarEnoughToFinish = false;
            spinningMovedFarEnoughToStart = false;
            degreesMoved = 0f;
            playFinishedSound = false;
            finishedSoundPlaying = false;
            finishedSoundPlayed = false;
        }


        /// <summary>
        /// The first press starts a manual spin at click pitch 1.3 and relabels the button; the
        /// second press hides the button, restores pitch 1 and makes RotateWithoutGyro stop the
        /// logo near upright.
        /// </summary>
        public void StartStopSpin()
        {
            if (startedManually)
            {
                spinButton.SetActive(false);
                stopSpinnerNow = true;
                Audio.pitch = 1f;
            }
            else
            {
                startedManually = true;
                spinningMovedFarEnoughToStart = true;
                spinButton.GetComponentInChildren<Text>().text = _languageService.Language.EndSpinButton;
                _logoAnimate.StopAllAnim();
                SpinNow.SetActive(false);
                Audio.pitch = 1.3f;
            }
        }


        private void RotateWithoutGyro()
        {
            if (startedManually)
            {
                // Turns at a fixed 300 degrees per second and plays a click whenever nothing is
                // playing.
                Logo.transform.Rotate(0, 0, -Time.deltaTime * 300);
                if (!Audio.isPlaying)
                {
                    Audio.PlayOneShot(AudioClipClick);
                }
            }

            if (stopSpinnerNow)
            {
                Vector3 rotAngles = Logo.GetComponent<RectTransform>().eulerAngles;
                // Stops inside a 10-degree window around 0; at 300 degrees per second and 60 fps
                // each step is 5 degrees, smaller than the window. The logo is then snapped
                // exactly upright and the finish sound requested.
                if (rotAngles.z < 5  | rotAngles.z > 355)
                {
                    playFinishedSound = true;
                    startedManually = false;
                    Logo.GetComponent<RectTransform>().eulerAngles = Vector3.zero;
                }
            }
        }


    }
}
