/*
 * Loads the saved playlist through the repository-backed base. When none exists, it returns null
 * if PlatformHelpers.IsOnDevice() is true; otherwise it creates, saves and returns a two-song test
 * playlist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class PlaylistService : BaseDataService<Playlist>, IPlaylistService
    {
        public PlaylistService(IRepositoryService<Playlist> repositoryService)
            : base(repositoryService)
        {
        }

        public override Playlist Get()
        {
            var objFromFile = base.Get();

            if (objFromFile == null)
            {
                if (PlatformHelpers.IsOnDevice())
                    return null;
                else
                    return MakePlaylistUp();
            }
            return objFromFile;
        }

        /// <summary>
        /// The test playlist is saved, so later loads find it instead of building another one.
        /// </summary>
        private Playlist MakePlaylistUp()
        {
            var playlist = new Playlist();
            playlist.DevicePlaylistName = "test";
            playlist.Songs = new List<Song>()
            {
                new Song(){Id = Guid.NewGuid(),Name = "Test Song1",Artist = "Me",Order = 1, DeviceId="testsong1.mp3"},
                new Song(){Id = Guid.NewGuid(),Name = "Test Song2",Artist = "Me",Order = 2, DeviceId="testsong2.mp3"}
            };
            Save(playlist);
            return playlist;
        }
  
    }
}
