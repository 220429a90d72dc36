/*
 * Holds one player's picture edit across scene loads. Zenject calls Construct to inject the
 * players service, and Start keeps the object alive between scenes and loads all players.
 * PassPicAndName must run before SavePicToPlayers: it picks the player at playerNoToEdit and hands
 * that name and playerPic to the scene's AcceptPlayerPic. SavePicToPlayers then writes the picture
 * under a new GUID path, records the GUID on that player, saves the whole collection, navigates
 * with OptionTwo and destroys this object.
 */
using UnityEngine;
using AssemblyCSharp;
using System;
using Zenject;

namespace AssemblyCSharp
{
    public class KeepPlayerInfo : MonoBehaviour
    {
        private IPlayersService _playersService;

        private Players players;

        private Player playerToEdit;

        [Inject]
        public void Construct(IPlayersService playersService)
        {
            _playersService = playersService;
            if (_playersService == null)
                Debug.Log("Player service is null");
            else
                Debug.Log("Player service is contructed");
        }

        public int playerNoToEdit;
        public Texture2D playerPic;

        // Use this for initialization
        private void Start () 
        {
            DontDestroyOnLoad(gameObject);
            players = _playersService.GetAllPlayers();
        }
        
        public void SavePicToPlayers()
        {
            // GetRawTextureData returns the bare pixel bytes with no image header, so reading the
            // file back needs the same width, height and texture format.
            byte[] data = playerPic.GetRawTextureData();

            Guid picGuid = Guid.NewGuid();

            string path = FileHelpers.GetT2DImagePath(picGuid);

            System.IO.File.WriteAllBytes(path, data);
            Debug.Log("Written Headshot :" + path);

            // Only the GUID text is stored on the player, not the path written above.
            playerToEdit.HeadshotPhoto = string.Concat(string.Empty, picGuid);

            // Saves the whole collection loaded in Start, which playerToEdit was taken from.
            _playersService.Save(players);

            SceneNavigation sceneNavigation = (SceneNavigation)FindObjectOfType(typeof(SceneNavigation));
            sceneNavigation.OptionTwo();
            Destroy(gameObject);
        }

        
        public void PassPicAndName ()
        {
            AcceptPlayerPic acceptPlayerPic = (AcceptPlayerPic)FindObjectOfType(typeof(AcceptPlayerPic));

            // playerNoToEdit indexes AllPlayers directly; a value outside the list throws here.
            playerToEdit = players.AllPlayers[playerNoToEdit];

            acceptPlayerPic.SetUpNameAndPic(playerToEdit.Name, playerPic);
        }
        
        
        public void NextScene(GameObject objectToDestroy)
        {
            Destroy(objectToDestroy);
            SceneNavigation sceneNavigation = (SceneNavigation)FindObjectOfType(typeof(SceneNavigation));
            sceneNavigation.OptionOne();
        }
    }
}
