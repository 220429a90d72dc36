/*
 * Stores the player roster through the repository-backed base service and creates six default
 * players on first use. Get returns only selected players, while GetAllPlayers returns everyone;
 * when the base yields nothing, both create, save and return the defaults. Default names come from
 * the injected language service, so Construct must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace AssemblyCSharp
{
	public class PlayersService : BaseDataService<Players>, IPlayersService
    {
        private ILanguageService _languageService;

        [Inject]
        public void Construct(ILanguageService languageService)
        {
            _languageService = languageService;
        }
        public PlayersService(IRepositoryService<Players> repositoryService)
            : base(repositoryService)
        {
        }

        /// <summary>
        /// Each default player gets the current language's name, the PlayerPic photo, an Order from
        /// 1 to 6, and IsSelected set to true.
        /// </summary>
        private Players MakePlayersUp()
        {
            var players = new Players();
            players.AllPlayers = new List<Player>() { new Player() { Id = Guid.NewGuid(), Name = _languageService.Language.PlayerOne, HeadshotPhoto = "PlayerPic", Order = 1, IsSelected = true }, new Player() { Id = Guid.NewGuid(), Name = _languageService.Language.PlayerTwo, HeadshotPhoto = "PlayerPic", Order = 2, IsSelected = true }, new Player() { Id = Guid.NewGuid(), Name = _languageService.Language.PlayerThree, HeadshotPhoto = "PlayerPic", Order = 3, IsSelected = true }, new Player() { Id = Guid.NewGuid(), Name = _languageService.Language.PlayerFour, HeadshotPhoto = "PlayerPic", Order = 4, IsSelected = true } ,
            new Player() { Id = Guid.NewGuid(), Name =  _languageService.Language.PlayerFive, HeadshotPhoto = "PlayerPic", Order = 5, IsSelected = true }, new Player() { Id = Guid.NewGuid(), Name = _languageService.Language.PlayerSix, HeadshotPhoto = "PlayerPic", Order = 6, IsSelected = true }};
            Save(players);

            return players;
        }

        public override Players Get()
        {
            var objFromFile = base.Get();

            if (objFromFile == null)
                return MakePlayersUp();

			// Only the returned object is filtered; nothing is saved here.
			objFromFile.AllPlayers = objFromFile.AllPlayers.Where(x => x.IsSelected == true).ToList();
            return objFromFile;
        }

        /// <summary>
        /// Used where the full roster matters, such as when LanguageService renames stock names on
        /// a language change.
        /// </summary>
        public Players GetAllPlayers()
        {
            var objFromFile = base.Get();

            if (objFromFile == null)
                return MakePlayersUp();

            return objFromFile;
     
        }
    }
}
