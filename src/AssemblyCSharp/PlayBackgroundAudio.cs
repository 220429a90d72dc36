/*
 * Fades the shared background music, which plays on the MasterScript's AudioSource, and can move
 * to another scene. Start and FadeInMusic start playback almost silent and set _fadeInStarted,
 * which Update uses to raise the volume by 0.01 per second until it reaches 0.2. Setting
 * FadeOutStarted, with NavigateOption chosen, makes Update lower the volume for half a second,
 * then stop the music, call the matching SceneNavigation method and reset the fade state. While
 * both flags are set, only the fade-out runs.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class PlayBackgroundAudio : MonoBehaviour
    {

        /// <summary>
        /// Fade-out length in seconds, timed from the first Update frame that sees FadeOutStarted.
        /// </summary>
        private float _fadeOutForXSeconds = 0.5f;
	    private bool _fadeInStarted;
	    /// <summary>
	    /// Set from outside to begin the fade-out; Update clears it once navigation has been
	    /// called.
	    /// </summary>
	    public bool FadeOutStarted;
	    /// <summary>
	    /// Zero means the fade-out start time has not been recorded yet.
	    /// </summary>
	    private float _fadeOutTimeStart;
        public NavigateOptions NavigateOption;
	    private AudioSource _audioSource;

        private MasterScript masterScript;

        private void Start()
        {
            masterScript = (MasterScript)FindObjectOfType(typeof(MasterScript));
            _audioSource = masterScript.audioSource;
            if (!_audioSource.isPlaying)
            {
                // Starts almost silent so the Update fade-in ramps up from near zero; music
                // already playing is left at its current volume.
                _audioSource.volume = 0.0001f;
                _fadeInStarted = true;
                _audioSource.Play();
            }
        }

        public void FadeInMusic()
        {
            // Re-reads the source from masterScript if none is cached yet; if it is still null,
            // nothing is played.
            if (_audioSource == null)
            {
                _audioSource = masterScript.audioSource;
            }
            if (_audioSource!=null)
            {
                if (!_audioSource.isPlaying)
                {
                    _audioSource.volume = 0.0001f;
                    _fadeInStarted = true;
                    _audioSource.Play(); 
                }

            }
        }

	    public void ReplayMusic()
        {
            //do not play on language
            if (masterScript.lastMasterState != MasterState.Language)
            {
                // Playback still under 0.1 volume is stopped so FadeInMusic restarts it from near
                // silence; louder playback is left running and FadeInMusic then does nothing.
                if (_audioSource.isPlaying)
                {
                    if (_audioSource.volume < 0.1f)
                    {
                        _audioSource.Stop();
                    }
                }

                FadeInMusic();
            }
        }

        /// <summary>
        /// Navigates at once with no fade; Nowhere and any other value fall to the default case and
        /// do nothing.
        /// </summary>
        public void NextSceneWithoutFade(NavigateOptions nav)
        {
            SceneNavigation sceneNavigation =
                (SceneNavigation) FindObjectOfType(typeof (SceneNavigation));

            switch (nav)
            {
                case NavigateOptions.OptionOne:
                    sceneNavigation.OptionOne();
                    break;
                case NavigateOptions.OptionTwo:
                    sceneNavigation.OptionTwo();
                    break;
                case NavigateOptions.OptionThree:
                    sceneNavigation.OptionThree();
                    break;
                case NavigateOptions.OptionFour:
                    sceneNavigation.OptionFour();
                    break;
                default:
                    break;
            }
        }

	    // Update is called once per frame
	    private void Update()
        {
            if (FadeOutStarted)
            {
                if (_fadeOutTimeStart == 0f)
                {
                    _fadeOutTimeStart = Time.time;
                }

                // Volume drops by 0.1 per second, so over the 0.5-second fade it falls by about
                // 0.05; music at 0.2 stops at roughly 0.15 rather than fading to silence.
                var incValue = 0.1f * Time.deltaTime;

                _audioSource.volume -= incValue;

                if (Time.time - _fadeOutTimeStart >= _fadeOutForXSeconds)
                {
                    _audioSource.Stop();
                    SceneNavigation sceneNavigation =
                        (SceneNavigation) FindObjectOfType(typeof (SceneNavigation));

                    switch (NavigateOption)
                    {
                        case NavigateOptions.OptionOne:
                            sceneNavigation.OptionOne();
                            break;
                        case NavigateOptions.OptionTwo:
                            sceneNavigation.OptionTwo();
                            break;
                        case NavigateOptions.OptionThree:
                            sceneNavigation.OptionThree();
                            break;
                        case NavigateOptions.OptionFour:
                            sceneNavigation.OptionFour();
                            break;
                        default:
                            break;
                    }

                    // Resetting all three lets a later fade-out time itself afresh, and Nowhere
                    // makes any further pass through the switch do nothing.
                    FadeOutStarted = false;
                    _fadeOutTimeStart = 0f;
                    NavigateOption = NavigateOptions.Nowhere;
                }
            }

            if (_fadeInStarted && !FadeOutStarted)
            {
                // At 0.01 per second, rising from 0.0001 to 0.2 takes about 20 seconds.
                var incValue = 0.01f * Time.deltaTime;
                if (_audioSource != null)
                {
                    _audioSource.volume += incValue;


                    if (_audioSource.volume >= 0.2f)
                    {
                        _fadeInStarted = false;
                    }
                }
                else
                {
                    // With no source, the fade-in is dropped rather than retried every frame.
                    _fadeInStarted = false;
                }

            }
        }
    }
}
