/*
 * Shows a timed slideshow of the winner's song-shot photos over a fixed duration while recording
 * the screen on iPhone or Android, then fades out, stops recording and loops the slideshow. Start
 * loads the winner's journey and chooses up to ten photo indices. Update spawns photos at a fixed
 * interval and drives the fade. The first fade to finish ends the recording, and later ones
 * schedule a restart. VideoExportFinished, called directly on Android and in the editor, enables
 * saving and restarts the loop. With no photos the scene navigates away at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TheNextFlow.UnityPlugins;

namespace AssemblyCSharp
{
	public class WinnersJourneyScene : MonoBehaviour
	{
		private IGameService _gameService;
		private ILanguageService _languageService;
		private WinnersJourney _winnersJourney;

		/// <summary>
		/// Seconds in one slideshow pass, divided evenly among the shown photos.
		/// </summary>
		private float _journeyDuration = 20f;
		private List<Guid> winningPictureIds;
		private int _photoCount;
		private float _photoSpawnRate;
		private float _startTime;
		private float _nextSpawnTime;
		private int maxNumberOfPhotos = 10;
		private bool _fireworksOn;

		/// <summary>
		/// Maps each display slot to an index into winningPictureIds.
		/// </summary>
		int[] photoArray;
		int photosToShow;

		private IList<PhotographFlip> _photographs;

		public GameObject WinnersName;
		public GameObject Photograph;
		public GameObject saveButton;
		private AudioSource audioSource;
		public GameObject fader;
		public PlayerStar PlayerStar;
		public GameObject videoRecorder;
		private iVidCapPro vr; // our VR will be the IOS plugin
		public DroidVideoCapture DroidVideoRecorder;
		public GameObject BtnContinueObject;
		public Text winnersText;
		public Font cFont;
		/// <summary>
		/// Set on the first Update with photos, so recording starts only once.
		/// </summary>
		private bool startJourney;
		private bool endScene;
		private bool recording;
		private bool fade;
		private bool saving;
		/// <summary>
		/// Tells the first completed fade, which ends the recording, from later fades, which
		/// restart the slideshow.
		/// </summary>
		private bool playedOnce;

		[Inject]
		public void Construct(IGameService gameService, ILanguageService languageService)
		{
			_gameService = gameService;
			_languageService = languageService;
		}

		private void Start()
		{
			if ((Prefs.GetLanguageValue() == "Czechia") || (Prefs.GetLanguageValue() == "Polish") || (Prefs.GetLanguageValue() == "Slovakia"))
			{
			}
			BtnContinueObject.GetComponentInChildren<Text>().text = _languageService.Language.ContinueButton;
			saveButton.GetComponentInChildren<Text>().text = _languageService.Language.WinningJourneySave;
			winnersText.text = _languageService.Language.WinningJourneyTitle;

			// Collects the Ids of every song shot in the rounds the winner played, in round order.
			_winnersJourney = _gameService.GetWinnersJourney();
			winningPictureIds =
				(from round in _winnersJourney.WinningRounds
				 from shot in round.SongShots
				 select shot.Id).ToList();

			_photoCount = winningPictureIds.Count();

			Text t = WinnersName.GetComponent<Text>();
			t.text = _winnersJourney.WinningPlayer.Name;

			PlayerStar.SetPlayer(_winnersJourney.WinningPlayer);

			photosToShow = _photoCount;
			if (photosToShow>maxNumberOfPhotos)
			{
				photosToShow = maxNumberOfPhotos;
				photoArray = new int[photosToShow];
				// The step is the photo count over the cap, rounded. With 17 photos and a cap of 10
				// the step is 2, giving indices 0, 2 … 18.
				int stepsBetweenShots = Mathf.RoundToInt((float)_photoCount / maxNumberOfPhotos);

				for (int i=0;i<maxNumberOfPhotos;i++)
				{
					// A step rounded up can pass the last photo; such an index takes the last photo.
					if (i * stepsBetweenShots < _photoCount)
					{
						photoArray[i] = i * stepsBetweenShots;
					}
					else
					{
						photoArray[i] = _photoCount - 1;
					}

				}
			}
			else if (photosToShow == maxNumberOfPhotos)
			{
				photoArray = new int[photosToShow];
				for (int i = 0; i < maxNumberOfPhotos; i++)
				{
					photoArray[i] = i;
				}
			}
			else if (photosToShow<maxNumberOfPhotos)
			{
				photoArray = new int[photosToShow];
				for (int i = 0; i < photosToShow; i++)
				{
					photoArray[i] = i;
				}
			}
			// For example, 10 shown photos give 2 seconds each and 4 give 5 seconds.
			_photoSpawnRate = _journeyDuration / photosToShow;

			Debug.Log("photo count = " + _photoCount);
			Debug.Log("number of photos to show = " + photosToShow);
			Debug.Log("time per photo = " + _photoSpawnRate);

			for (int i = 0; i<photoArray.Length; i++)
			{
				Debug.Log("Photo number " + i + " = " + photoArray[i]);
			}

			_nextSpawnTime = 0;
			_startTime = Time.time;
			_photographs = new List<PhotographFlip>();
			audioSource = GetComponent<AudioSource>();

			if (_photoCount == 0)
			{
				EndScene();
			}
		}

		private void Update()
		{
			// Alpha rises and volume falls by deltaTime each frame, so a full fade takes about one
			// second.
			if (fade)
			{
				Color fadeColor = fader.GetComponent<Renderer>().material.color;
				fadeColor.a += Time.deltaTime;
				float fadeVolume = audioSource.volume;
				fadeVolume -= Time.deltaTime;
				if (fadeColor.a >= 1.0f)
				{
					fadeColor.a = 1.0f;
					fadeVolume = 0.0f;
					fade = false;
					if (!playedOnce)
					{
						playedOnce = true;
						SaveVideoAndEnd();
					}
					else
					{
						Invoke("StartJourneyAgain", 1.0f);
					}
				}
				fader.GetComponent<Renderer>().material.color = fadeColor;
				audioSource.volume = fadeVolume;
			}

			if (_photoCount != 0)
			{
				if (!startJourney)
				{
					startJourney = true;
					// No recording is made in the macOS editor.
					if (Application.platform != RuntimePlatform.OSXEditor)
					{
						recording = true;
						Debug.Log("Starting video record...");
						if (Application.platform == RuntimePlatform.IPhonePlayer)
						{
							vr = videoRecorder.GetComponent<iVidCapPro>();
							vr.BeginRecordingSession("SpinToSing", Screen.width, Screen.height, 30, iVidCapPro.CaptureAudio.MIX, iVidCapPro.CaptureFramerateLock.NO);
						}
						else if (Application.platform == RuntimePlatform.Android)
						{
							DroidVideoRecorder.fileName = FileHelpers.GetPath("SpinToSing.mp4");
							DroidVideoRecorder.StartCapturing();
						}
					}
				}
			}

			if (_photoCount != 0)
			{
				if (startJourney)
				{
					float currentTime = Time.time - _startTime;
					if (currentTime > _nextSpawnTime)
					{
						// Once the pass is over, the fade starts only once per pass because
						// endScene stays set.
						if (currentTime > _journeyDuration)
						{
							if (!endScene)
							{
								endScene = true;
								fade = true;
							}
						}
						else
						{
							// The slot is elapsed time over the interval. For example, 5.1 s with
							// a 2 s interval gives slot 2. The modulo keeps the slot below
							// photosToShow.
							int nextPhotoIndex = Mathf.FloorToInt(currentTime / _photoSpawnRate);
							nextPhotoIndex = nextPhotoIndex % photosToShow;
							SpawnPhoto(nextPhotoIndex);
							_nextSpawnTime = currentTime + _photoSpawnRate;
						}
					}
				}
			}
		}

		/// <summary>
		/// Makes the save button usable with white text and, after one second, restarts the
		/// slideshow.
		/// </summary>
		public void VideoExportFinished()
		{
			saveButton.GetComponent<Button>().interactable = true;
			saveButton.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Handheld.StopActivityIndicator();
			}

			Invoke("StartJourneyAgain", 1.0f);
		}

		/// <summary>
		/// Clears recording before stopping, so Continue and EndScene do not stop it again.
		/// </summary>
		private void SaveVideoAndEnd()
		{
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				recording = false;
				EndRecording();
			}
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{

			}
			else if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.OSXEditor))
			{
				VideoExportFinished();
			}
		}

		private void EndRecording()
		{
			// Stays 0 on Android; only the iPhone recorder reports a frame count.
			int frames = 0;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				vr.EndRecordingSession(iVidCapPro.VideoDisposition.SAVE, out frames);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				DroidVideoRecorder.StopCapturing();
			}			

			Debug.Log("Video has finished recording, frames Recorded " + frames + " export still to come");
		}

		/// <summary>
		/// Restarts the music at full volume, clears the fader and resets the clock, so Update
		/// spawns again from slot 0.
		/// </summary>
		private void StartJourneyAgain()
		{
			audioSource.Stop();
			audioSource.volume = 1;
			audioSource.Play();
			Color fadeColor = fader.GetComponent<Renderer>().material.color;
			fadeColor.a = 0.0f;
			fader.GetComponent<Renderer>().material.color = fadeColor;
			_startTime = Time.time;
			_nextSpawnTime = 0;
			endScene = false;
		}

		/// <summary>
		/// Stops a recording still running, then leaves through the scene's SceneNavigation.
		/// </summary>
		private void EndScene()
		{
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				if (recording)
				{
					EndRecording();
				}
			}

			var sceneNavigation = (SceneNavigation)FindObjectOfType(typeof(SceneNavigation));
            sceneNavigation.OptionOne();
        }

		/// <summary>
		/// Ends a recording still running, then removes the recorded file before navigating away.
		/// </summary>
		public void Continue()
		{
			if (recording)
			{
				recording = false;
				EndRecording();
			}
			FileHelpers.DeleteFile("SpinToSing.mp4");
			var sceneNavigation = (SceneNavigation)FindObjectOfType(typeof(SceneNavigation));
            sceneNavigation.OptionOne();
        }


		/// <summary>
		/// Instantiates a photograph at z = 2 with no rotation and animates out the previous one.
		/// Only the newest photograph stays in the list. Resources.UnloadUnusedAssets then lets
		/// textures that are no longer referenced be released.
		/// </summary>
		private void SpawnPhoto(int index)
		{
			int randomAngle = 0;
			GameObject go = Instantiate(Photograph, new Vector3(0, 0, 2), Quaternion.Euler(Quaternion.identity.eulerAngles + new Vector3(0, 0, randomAngle)));
			var newPhotograph = go.GetComponentInChildren<PhotographFlip>();
			newPhotograph.SetImage(FileHelpers.LoadImageForId(winningPictureIds[photoArray[index]], false));

			var photographToMovedOut = _photographs.LastOrDefault();
			if (photographToMovedOut != null)
			{
				photographToMovedOut.AnimateOut();
				_photographs.Remove(photographToMovedOut);
			}
			_photographs.Add(newPhotograph);
			Resources.UnloadUnusedAssets();
		}

		public void SaveToGallery()
		{
			StartCoroutine(ActualSaveToGallery());
		}

		/// <summary>
		/// Hides both buttons and shows a spinner while the recorded file is copied to the photo
		/// album. A result of -1 shows the failure alert and any other value shows the success
		/// alert. The buttons return afterwards.
		/// </summary>
		private IEnumerator ActualSaveToGallery()
		{
			saveButton.SetActive(false);
			BtnContinueObject.SetActive(false);
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
			Handheld.StartActivityIndicator();

			// Waits a frame so the hidden buttons and spinner take effect before the copy.
			yield return new WaitForEndOfFrame();
			Int32 altb = Gallery.CopyVideoToPhotoAlbum(FileHelpers.GetPath("SpinToSing.mp4"));
			Handheld.StopActivityIndicator();

			yield return new WaitForEndOfFrame();

			if (altb == -1)
			{
				MobileNativePopups.OpenAlertDialog(_languageService.Language.WinningJourneySaveError, string.Empty, "OK", () =>
				{
					Debug.Log("Video Saving Failed");
				});
			}
			else
			{
				MobileNativePopups.OpenAlertDialog(_languageService.Language.WinningJourneySaved, string.Empty, "OK", () =>
				{
					Debug.Log("Video Saving Successful");
				});
			}
			saveButton.SetActive(true);
			BtnContinueObject.SetActive(true);
		}
	}
}
