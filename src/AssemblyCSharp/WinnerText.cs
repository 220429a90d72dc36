/*
 * Reveals the winner on a UI Text as a three-step sequence: two random build-up phrases from the
 * current language, then the winning player's name. Zenject injects the game and language services
 * through Construct, and Start then builds the sequence and shows step 0. Each NextText call moves
 * forward one step and sets the animator's RevealStyle integer. The Play methods play sound
 * effects from AudioEffects by fixed index, so that array needs at least three clips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp
{
	public class WinnerText : MonoBehaviour
	{
		private IGameService _gameService;
		private ILanguageService _languageService;

		private Text _message;

		private Animator _animator;
		private AudioSource _audioSource;

		private IList<string> textSequence;
		private int _sequenceStep;

		private const string _revealStyleId = "RevealStyle";

		public AudioClip[] AudioEffects;

		private MasterScript _masterScript;

		[Inject]
		public void Construct(IGameService gameService, ILanguageService languageService)
		{
			_gameService = gameService;
			_languageService = languageService;
		}

		// Use this for initialization
		void Start()
		{
			_message = GetComponent<Text>();
			_animator = GetComponent<Animator>();
			_audioSource = GetComponent<AudioSource>();

			// The winner is read once, in Start, so scores must already be final when this object
			// starts.
			Score winner = _gameService.GetWinner();
			textSequence = new List<string>();
			textSequence.Add(_languageService.GetRandom(_languageService.Language.WinnersScreenBuildUpsPre));
			textSequence.Add(_languageService.GetRandom(_languageService.Language.WinnersScreenBuildUpsPost));
			textSequence.Add(winner.Player.Name);

			_animator.SetInteger(_revealStyleId, 1);
			_sequenceStep = 0;

			_message.text = textSequence[_sequenceStep];
		}

		public void NextText()
		{
			_sequenceStep ++;
			// The list holds three entries, so only step 2, the player's name, gets reveal style
			// 2. Step 1 gets style 1 again.
			if(_sequenceStep == textSequence.Count - 1)
			{
				_animator.SetInteger(_revealStyleId, 2);
			}
			else
			{
				_animator.SetInteger(_revealStyleId, 1);
			}
			_message.text = textSequence[_sequenceStep];
		}

		public void PlayHeartbeat()
		{
			_audioSource.PlayOneShot(AudioEffects[0]);
		}

		public void PlaySlam()
		{
			_audioSource.PlayOneShot(AudioEffects[1]);
		}

		public void PlayCheers()
		{
			_audioSource.PlayOneShot(AudioEffects[2]);
		}
	}
}
