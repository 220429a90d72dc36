/*
 * Shows the song drawn for the round. Start reads the round's lifelines and song from the game
 * service and scrolls the artist and title. It shows the first lifeline's player headshot and, on
 * a device, the song's album art, then builds the lifeline carousel from the lifelines' Used
 * flags. UseLifeline records the chosen lifeline on the service and then leaves the scene
 * according to its action name, either through PlayBackgroundAudio's fade-out flags or directly
 * through SceneNavigation.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Zenject;


namespace AssemblyCSharp
{
    public class ShowSongScene : MonoBehaviour
    {
        private IGameService _gameService;

        public ILanguageService _languageService;

        public IList<Lifeline> Lifelines { get; set; }
        public Song Song { get; set; }

        public GameObject playerImage;
        public GameObject albumArt;
        public GameObject BackgroundAudio;
        private PlayBackgroundAudio _playBackgroundAudio;

        private SceneNavigation __sceneNavigation;

        /// <summary>
        /// Looks SceneNavigation up on first use and caches it; if none exists, the field stays
        /// null and every later access searches again.
        /// </summary>
        private SceneNavigation _sceneNavigation
        {
            get
            {
                __sceneNavigation = (__sceneNavigation ?? FindObjectOfType(typeof(SceneNavigation))) as SceneNavigation;
                return __sceneNavigation;
            }
        }

        [Inject]
        public void Construct(IGameService gameService, ILanguageService languageService)
        {
            _gameService = gameService;
            _languageService = languageService;
        }
        private void Start()
        {
            Lifelines = _gameService.GetRoundLifelines();
            Song = _gameService.GetRoundSong();
            Debug.Log("Your song is : " + Song.Name);

            _playBackgroundAudio = FindObjectOfType(typeof(PlayBackgroundAudio)) as PlayBackgroundAudio;


            SongNameScroll songNameScroll = FindObjectOfType(typeof(SongNameScroll)) as SongNameScroll;
            // The trailing separator is part of the scrolled string, e.g. "Artist: Title  -  ".
            songNameScroll.SetUpText(Song.Artist+": "+Song.Name+"  -  ");

            string PlayerListPath = Lifelines[0].Player.HeadshotPhoto;
            string filePath = FileHelpers.GetT2DImagePath(PlayerListPath);
            
            // As on the score screen, the file must hold raw 1024×1024 ARGB32 pixels, not an
            // encoded image.
            byte[] fileData = File.ReadAllBytes(filePath);
            Texture2D tex = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);

            tex.LoadRawTextureData(fileData);
            tex.Apply();

            playerImage.GetComponent<Renderer>().material.mainTexture = tex;
            
            // Album art is only looked for on a device; off device, or on a device with no PNG for
            // this song id, the album switches to its no-art state instead.
            if(PlatformHelpers.IsOnDevice())
            {
                var imagePath = FileHelpers.GetImagePath(Song.Id);

                if(File.Exists(imagePath))
                {     
                 albumArt.GetComponent<Renderer>().material.mainTexture = FileHelpers.LoadPNG(imagePath);
                }
                else
                {
                    SpinningPlayerAlbum spinningPlayerAlbum = FindObjectOfType(typeof(SpinningPlayerAlbum)) as SpinningPlayerAlbum;
                    spinningPlayerAlbum.TurnOnNoAlbumArt();
                }
            }
            else
            {
                SpinningPlayerAlbum spinningPlayerAlbum = FindObjectOfType(typeof(SpinningPlayerAlbum)) as SpinningPlayerAlbum;
                spinningPlayerAlbum.TurnOnNoAlbumArt();
            }
            // Holds the Used flags of the first three lifelines in order, so the round must supply
            // at least three lifelines.
            bool[] lifelineActive = new bool[3];
            lifelineActive[0] = Lifelines[0].Used;
            lifelineActive[1] = Lifelines[1].Used;
            lifelineActive[2] = Lifelines[2].Used;

            LifelineCarousel _lifelineCarousel = FindObjectOfType(typeof(LifelineCarousel)) as LifelineCarousel;
            _lifelineCarousel.BuildPanels(lifelineActive);
        }

        public void PerformWithFadeOut()
        {
            _playBackgroundAudio.FadeOutStarted = true;
            _playBackgroundAudio.NavigateOption =NavigateOptions.OptionOne;        }

        /// <summary>
        /// The service is told about the lifeline before any navigation, and that still happens
        /// when no SceneNavigation is found.
        /// </summary>
        public void UseLifeline(int lifelineIndex)
        {
            Lifeline lifeline = Lifelines[lifelineIndex];
            _gameService.UseLifeline(lifeline);

            if (_sceneNavigation != null)
            {
                // "Spin again" fades out to OptionThree, "Group song" fades out to OptionOne
                // exactly like PerformWithFadeOut, and "Shuffle song" jumps to OptionFour at once
                // without a fade; any other action name leaves the scene where it is.
                switch (lifeline.ActionName)
                {
                    case "Spin again":
                        _playBackgroundAudio.FadeOutStarted = true;
                        _playBackgroundAudio.NavigateOption = NavigateOptions.OptionThree;

                        break;
                    case "Group song":
                        PerformWithFadeOut();
                        break;
                    case "Shuffle song":
                        _sceneNavigation.OptionFour();
                        break;
                }
            }
        }
    }
}
