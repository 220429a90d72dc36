/*
 * Drives the scoring screen. On start it pulls the round's scores and lifelines from the game
 * service, fills in the localised prompts and fades the background music in. It then shows the
 * first lifeline's player name and headshot and hands every scored player's name to the
 * ScoreCarousel to build the panels. SaveScore is then called per player to write the score back
 * through the game service, and it enables the continue button once the number of first-time
 * submissions equals the number of scores. CompleteScene and GoToEndGame leave the screen by
 * setting PlayBackgroundAudio's fade-out flag and navigation option.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp
{
    public class ScoreScene :  MonoBehaviour
    {
        public GameObject playerImage;
        public GameObject JudgingPanel;
        public GameObject Performer;
        public Texture unfilledStar;
        public Texture filledStar;
        public Font cFont;
        public bool usingCFont;
        public GameObject playerName;
        public GameObject BackgroundAudio;
        private PlayBackgroundAudio _playBackgroundAudio;
        /// <summary>
        /// Set by Construct; Start dereferences both services directly, so injection must have
        /// happened before it runs.
        /// </summary>
        private IGameService _gameService;
        private ILanguageService _languageService;

        /// <summary>
        /// Indexed by player number in SaveScore; its order is also the order of the names passed
        /// to the carousel in Start.
        /// </summary>
        private IList<Score> Scores { get; set; }
        private IList<Lifeline> Lifelines { get; set; }

        public GameObject btnContinue;
        public UnityEngine.UI.Text contButton;

        [Inject]
        public void Construct(IGameService gameService, ILanguageService languageService)
        {
            _gameService = gameService;
            _languageService = languageService;
        }

        private void Start()
        {
            
            Scores = _gameService.GetScores();
            Lifelines = _gameService.GetRoundLifelines();

            Text JudgingText = JudgingPanel.GetComponentInChildren<Text>();
            JudgingText.text = _languageService.Language.JudgesPrompt;

            Text Performing = Performer.GetComponentInChildren<Text>();
            Performing.text = _languageService.Language.PerformerPrompt;

            contButton.text = _languageService.Language.ContinueButton;

            _playBackgroundAudio = FindObjectOfType(typeof(PlayBackgroundAudio)) as PlayBackgroundAudio;
            _playBackgroundAudio.FadeInMusic();

            // The player shown is taken from the round's first lifeline, so Start needs at least
            // one lifeline.
            playerName.GetComponent<Text>().text = Lifelines[0].Player.Name;
            string PlayerListPath = Lifelines[0].Player.HeadshotPhoto;
            string filePath = FileHelpers.GetT2DImagePath(PlayerListPath);
            if (Prefs.GetLanguageValue() == "Czechia" || Prefs.GetLanguageValue() == "Polish" || Prefs.GetLanguageValue() == "Slovakia")
            {
                usingCFont = true;
            }
            
            // The headshot file is read as raw pixel bytes, not an encoded image:
            // LoadRawTextureData expects data for a 1024×1024 ARGB32 texture, 1024 × 1024 × 4 =
            // 4,194,304 bytes.
            byte[] fileData = File.ReadAllBytes(filePath);
            Texture2D tex = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);

            tex.LoadRawTextureData(fileData);
            // Apply uploads the loaded pixels so the material can display them.
            tex.Apply();

            playerImage.GetComponent<Renderer>().material.mainTexture = tex;

            // Index i of the array holds the name of Scores[i]'s player, keeping the names in the
            // same order as the scores list.
            var allNames = new string[Scores.Count];
            for (int i = 0; i < Scores.Count; i++)
            {
                allNames[i] = Scores[i].Player.Name;
            }


            ScoreCarousel _scoreCarousel = FindObjectOfType(typeof(ScoreCarousel)) as ScoreCarousel;
            _scoreCarousel.BuildPanels(allNames);

        }

        public void SaveScore(int newScore, int playerNo, bool submittedScore)
        {
            Debug.Log("Saving score: " + newScore +" for player: " + playerNo);
            
            // The Score object is changed in place, so the list entry itself carries the new value
            // when it is passed to the service.
            Score score = Scores[playerNo];

            score.PlayerScore = newScore;

            _gameService.SaveScore(Scores[playerNo]);

            // Only calls with submittedScore false advance the counter; it counts calls, not
            // distinct players, so two false calls for one player count twice.
            if (submittedScore == false)
            {
                scoresSubmitted = scoresSubmitted+1;
                Debug.Log("scores: " + scoresSubmitted);
                // With three scores, the third false submission makes the counter 3 and unlocks
                // the button; the alpha-1 colours make the button and its label fully opaque.
                if (scoresSubmitted == Scores.Count)
                {
                    // make button visible
                    btnContinue.GetComponent<Button>().interactable = true;
                    btnContinue.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    btnContinue.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1f);     
                }
            }
        }

        /// <summary>
        /// Marks the round complete on the service, then starts the fade-out with OptionOne as the
        /// navigation target handed to PlayBackgroundAudio.
        /// </summary>
        public void CompleteScene()
        {
            _gameService.CompleteRound();
            _playBackgroundAudio.FadeOutStarted = true;
            _playBackgroundAudio.NavigateOption = NavigateOptions.OptionOne;
        }

        /// <summary>
        /// Same fade-out as CompleteScene but with OptionTwo, and without completing the round.
        /// </summary>
        public void GoToEndGame()
        {
            _playBackgroundAudio.FadeOutStarted = true;
            _playBackgroundAudio.NavigateOption = NavigateOptions.OptionTwo;
        }

        /// <summary>
        /// Starts at zero for each scene instance and is only changed by SaveScore.
        /// </summary>
        private int scoresSubmitted = 0;
    }
}
