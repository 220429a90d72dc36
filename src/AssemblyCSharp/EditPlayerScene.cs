/*
 * Lets the user rename one player, picked on the selection screen, with the on-screen keyboard,
 * then saves the roster and navigates onward. Start copies the index from the carried-over
 * ChoosePlayersScene, destroys that object and shows the current name. It then opens the keyboard
 * after a delay, or in the macOS editor saves the unchanged name instead. Update polls the open
 * keyboard each frame: cancel returns through BackToNames, and done goes through ParseName, which
 * uppercases the text, cuts it to 15 characters and calls SaveNameAndCont.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using Zenject;

namespace AssemblyCSharp
{
    public class EditPlayerScene : MonoBehaviour
    {
        private IPlayersService _playersService;

        private Players players;
        /// <summary>
        /// Taken from players.AllPlayers in Start; SaveNameAndCont sets its Name and then saves
        /// players.
        /// </summary>
        private Player playerToEdit;

        private TouchScreenKeyboard keyboard;
        /// <summary>
        /// Limits Update's polling to the span between EditName opening the keyboard and its first
        /// cancel or done result.
        /// </summary>
        private bool keyboardOpen = false;

        public GameObject textName;
        private string nameToSet;
        public int playerNoToEdit = 0;

        [Inject]
        public void Construct(IPlayersService playersService)
        {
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

        // Use this for initialization
        void Start()
        {
            players = _playersService.GetAllPlayers();

            // Depends on ChoosePlayersScene having called DontDestroyOnLoad in EditPlayerName; the
            // index must be copied before the Destroy below.
            ChoosePlayersScene playerScene = FindObjectOfType(typeof(ChoosePlayersScene)) as ChoosePlayersScene;
            playerToEdit = players.AllPlayers[playerScene.playerToEdit];
            playerNoToEdit = playerScene.playerToEdit;

            Destroy(playerScene.gameObject);

            nameToSet = playerToEdit.Name;
            textName.GetComponent<Text>().text = nameToSet;

            // Invoke calls these methods by string name, so the names must match. The macOS editor
            // saves after 0.5 s without a keyboard; other platforms open the keyboard after 1 s.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                Invoke("SaveNameAndCont", 0.5f);
            }
            else
            {
                Invoke("EditName", 1.0f);
            }
        }

        void Update()
        {
            // The flag is cleared before acting, so each keyboard result is handled only once.
            if (keyboardOpen)
            {
                if (keyboard.wasCanceled)
                {
                    keyboardOpen = false;
                    BackToNames();
                }
                else if (keyboard.done)
                {
                    keyboardOpen = false;
                    ParseName();
                }
            }
        }

        public void EditName()
        {
            keyboard = TouchScreenKeyboard.Open(nameToSet, TouchScreenKeyboardType.Default, false, false, false, false, "Name");
            keyboardOpen = true;
        }

        void ParseName()
        {
            // Example: "player number seventeen" becomes "PLAYER NUMBER SEVENTEEN", 23 characters,
            // and is cut to "PLAYER NUMBER S".
            string editedName = keyboard.text.ToUpper();
            if (editedName.Length > 15)
            {
                editedName = editedName.Substring(0, 15);
            }
            nameToSet = editedName;
            textName.GetComponent<Text>().text = nameToSet;

            SaveNameAndCont(); //allow click of button to go to next screen
        }

        public void SaveNameAndCont()
        {
            DontDestroyOnLoad(gameObject);

            playerToEdit.Name = nameToSet;
            // Writes the whole players roster, not just the edited entry.
            _playersService.Save(players);

            SceneNavigation navigation = FindObjectOfType(typeof(SceneNavigation)) as SceneNavigation;
            navigation.OptionTwo();
        }

        public void BackToNames()
        {
            SceneNavigation navigation = FindObjectOfType(typeof(SceneNavigation)) as SceneNavigation;
            navigation.OptionOne();
        }
    }
}
