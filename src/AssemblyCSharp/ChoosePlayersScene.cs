/*
 * Shows the saved player roster for selection and keeps the continue button enabled only while at
 * least two players are selected. Start loads all players from the injected players service,
 * counts the selected ones and passes parallel name and flag arrays to the ChoosePlayerScroll
 * found in the scene. AddPlayer and RemovePlayer change one player's flag, save the whole roster
 * at once and move a running count by one. EditPlayerName stores the chosen index and keeps this
 * object alive into the next scene, where EditPlayerScene reads playerToEdit and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Zenject;

namespace AssemblyCSharp
{
    public class ChoosePlayersScene : MonoBehaviour
    {
        private IPlayersService _playersService;
        private ILanguageService _languageService;
        /// <summary>
        /// Injection entry point; Start and the selection handlers use both stored services, so
        /// this must run before Start. It only logs whether the players service arrived.
        /// </summary>
        [Inject]
        public void Construct(IPlayersService playersService, ILanguageService languageService)
        {
            _languageService = languageService;
            _playersService = playersService;

            if (_playersService == null)
            {
                Debug.Log("Player service is null");
            }
            else
            {
                Debug.Log("Player service is contructed");
            }
        }

        ChoosePlayerScroll choosePlayerScroll;
        public Font cFont;

        public bool usingCFont;

        /// <summary>
        /// Loaded once in Start; AddPlayer and RemovePlayer change this same instance and save it
        /// whole, so playerNo is a position in AllPlayers.
        /// </summary>
        private Players players;
        /// <summary>
        /// Index of the player chosen for renaming, read by EditPlayerScene after the scene change.
        /// </summary>
        public int playerToEdit = 0;
        /// <summary>
        /// Seeded in Start from the saved flags, then moved up or down by one per call instead of
        /// being recounted.
        /// </summary>
        int playersInGame;
        public Button contButton;
        public Text contText;
        public Text backText;


        void Start()
        {
            // Sets usingCFont for these three languages; for any other language the field keeps
            // its current value.
            if (Prefs.GetLanguageValue() == "Czechia" | Prefs.GetLanguageValue() == "Polish" | Prefs.GetLanguageValue() == "Slovakia")
            {
                usingCFont = true;
            }

            contText.text = _languageService.Language.ContinueButton;
            backText.text = _languageService.Language.BackButton;

            players = _playersService.GetAllPlayers();

            // Index i in both arrays describes AllPlayers[i], the same indexing the handlers below
            // use for playerNo.
            string[] playerNames = new string[players.AllPlayers.Count];
            bool[] playerInGame = new bool[players.AllPlayers.Count];
            playersInGame = 0;

            for (int i = 0; i < playerNames.Length; i++)
            {
                playerNames[i] = players.AllPlayers[i].Name;
                playerInGame[i] = players.AllPlayers[i].IsSelected;

                if (playerInGame[i])
                {
                    playersInGame += 1;
                }
            }

            // With 0 or 1 selected, continue is disabled; with two or more, the button keeps its
            // existing state.
            if (playersInGame < 2)
            {
                contButton.interactable = false;
            }

            choosePlayerScroll = FindObjectOfType(typeof(ChoosePlayerScroll)) as ChoosePlayerScroll;
            choosePlayerScroll.SetUpPlayerPanels(playerNames, playerInGame);
        }

        public void AddPlayer(int playerNo)
        {
            Debug.Log("added player to game: " + players.AllPlayers[playerNo].Name);

            // Saved straight away so the choice persists; example: a count of 1 becomes 2, which
            // passes the >1 check and enables continue.
            players.AllPlayers[playerNo].IsSelected = true;
            _playersService.Save(players);

            playersInGame += 1;
            if (playersInGame > 1)
            {
                contButton.interactable = true;
            }
        }

        public void RemovePlayer(int playerNo)
        {
            Debug.Log("removed player from game: " + players.AllPlayers[playerNo].Name);

            players.AllPlayers[playerNo].IsSelected = false;
            _playersService.Save(players);

            // Example: from 2 selected, removing one leaves 1, which is below 2, so continue is
            // disabled again.
            playersInGame -= 1;
            if (playersInGame < 2)
            {
                contButton.interactable = false;
            }
        }


        public void EditPlayerName(int playerNo)
        {
            playerToEdit = playerNo;
            // Survives the load so EditPlayerScene can find this object and read playerToEdit.
            DontDestroyOnLoad(gameObject);

            SceneNavigation navigation = FindObjectOfType(typeof(SceneNavigation)) as SceneNavigation;
            navigation.OptionThree();
        }

    }
}
