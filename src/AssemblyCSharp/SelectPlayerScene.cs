/*
 * Lets the user pick a player. Start loads the players from the game service, fades the music in
 * and passes parallel name and headshot arrays to SelectPlayerCylinder. PanelSelected stores the
 * chosen player on the service and moves to the next scene without a fade. A flag makes only the
 * first selection count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace AssemblyCSharp
{
    public class SelectPlayerScene :  MonoBehaviour
    {
        public List<GameObject> panelList;
        public Players Players { get; set; }
        private IGameService _gameService;

        public GameObject cylinder;
       public GameObject BackgroundAudio;
        private PlayBackgroundAudio _playBackgroundAudio;

        [Inject]
        public void Construct(IGameService gameService)
        {
            _gameService = gameService;   

            if (_gameService == null)
            {
                Debug.Log("Game service is null");
            }
            else
            {
                Debug.Log("Game service constructed");
            }
        }

        private void Start()
        {
            this.Players = _gameService.GetPlayers();

            _playBackgroundAudio =
                FindObjectOfType(typeof(PlayBackgroundAudio)) as PlayBackgroundAudio;
            _playBackgroundAudio.FadeInMusic();

            // Both arrays are filled at the same index, so entry i of each describes
            // AllPlayers[i].
            var allNames = new String[Players.AllPlayers.Count];
            var allHeadshots = new String[Players.AllPlayers.Count];
            for (int i = 0; i < Players.AllPlayers.Count; i++)
            {
                allNames[i] = Players.AllPlayers[i].Name;
                allHeadshots[i] = Players.AllPlayers[i].HeadshotPhoto;
            }

          
            SelectPlayerCylinder _selectPlayerCylinder =
                FindObjectOfType(typeof(SelectPlayerCylinder)) as SelectPlayerCylinder;

            _selectPlayerCylinder.BuildCylinder(allNames, allHeadshots);
        }

        private void SelectPlayer(int playerNo)
        {
            // playerNo is used directly as an index into AllPlayers, so panels must be numbered in
            // the order of the arrays built in Start.
            _gameService.SetPlayer(this.Players.AllPlayers[playerNo]);

            _playBackgroundAudio.NextSceneWithoutFade(NavigateOptions.OptionOne);
        }

        /// <summary>
        /// Stays true after the first selection, so any further taps while the scene changes are
        /// ignored.
        /// </summary>
        private bool selected = false;
        public void PanelSelected(int panelNo)
        {
            if (selected == false)
            {
                selected = true;
                SelectPlayer(panelNo);
            }
        }
    }
}
