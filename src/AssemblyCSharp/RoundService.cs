/*
 * Builds numbered rounds, each with a random song and one empty score per player in Order
 * sequence. Songs come from a working pool copied from the playlist. Each draw removes its song,
 * and an empty pool is refilled, so no song repeats until all have been used. ReshuffleSong draws
 * from a fresh pool without the given song.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

namespace AssemblyCSharp
{
	public class RoundService : IRoundService
    {
        public RoundService()
        {

        }

        public IList<Round> GenerateRounds(int quantity, Playlist playlist, Players players)
        {
            var delSongList = new List<Song>();
            CopySongsFromPlaylist(delSongList, playlist);
            IList<Round> rounds = new List<Round>();
            // Rounds are numbered 1 to quantity, and a quantity of 0 or less gives an empty list.
            // With two songs and three rounds, rounds one and two use both songs, and round three
            // draws from a refilled pool.
            for (var roundNo = 1; roundNo < quantity + 1; roundNo++)
            {
                var roundId = Guid.NewGuid();
                var round = new Round() { Id = roundId, RoundNo = roundNo, SongShots = new List<SongShot>(), Scores = GenerateScores(players, roundId), Song = GetRandomSong(delSongList, playlist) };
                rounds.Add(round);
            }
            return rounds;
        }

        public Song ReshuffleSong(Song songNotToInclude, Playlist playlist)
        {
            var delSongList = new List<Song>();

            CopySongsFromPlaylist(delSongList, playlist);

            var song = delSongList.FirstOrDefault(x => x.Id == songNotToInclude.Id);

            // The song is matched by Id, and nothing is removed if it is absent. A one-song
            // playlist empties the pool, so the refill may return the same song.
            delSongList.Remove(song);

            var newSong = GetRandomSong(delSongList, playlist);

            return newSong;
        }

        IList<Score> GenerateScores(Players players, Guid roundId)
        {

            List<Score> scores = new List<Score>();
            foreach (Player player in players.AllPlayers.OrderBy(x => x.Order))
            {
                var roundScore = new Score() { Player = player };
                scores.Add(roundScore);
            }
            return scores;
        }

        private Song GetRandomSong(IList<Song> delSongList, Playlist playlist)
        {

            // An empty playlist leaves the pool empty even after refilling, and indexing it then
            // throws.
            if (delSongList.Count == 0)
            {
                CopySongsFromPlaylist(delSongList, playlist);
            }



            System.Random rnd = new System.Random();
            var randomNumber = rnd.Next(0, delSongList.Count);
            var song = delSongList[randomNumber];


            delSongList.RemoveAt(randomNumber);

            return song;
        }

        private void CopySongsFromPlaylist(IList<Song> delSongList, Playlist playlist)
        {
            foreach (Song song in playlist.Songs)
            {
                delSongList.Add(song);
            }
        }
    }
}
