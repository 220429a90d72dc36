/*
 * Gives every player a fresh copy of each stock lifeline (spin again, group song, shuffle song),
 * each with a new Id and Used set to false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace AssemblyCSharp
{
	public class LifelineService : ILifelineService
    {
        public LifelineService()
        {

        }

        public IList<Lifeline> CreateLifelinesForPlayers(Players players)
        {
            IList<Lifeline> defaultLifelines = GetAllPossibleLifelines();
            var lifelines = new List<Lifeline>();
            // Results are grouped by player, three per player, so six players give eighteen
            // lifelines.
            foreach (Player player in players.AllPlayers)
            {
                foreach (var lifeline in defaultLifelines)
                {
                    Lifeline item = new Lifeline() { Id = Guid.NewGuid(), ActionName = lifeline.ActionName, Used = lifeline.Used, Player = player };
                    lifelines.Add(item);
                }
            }
            return lifelines;
        }

        /// <summary>
        /// The stock list is built anew on each call, so no lifeline object is shared between
        /// calls.
        /// </summary>
        IList<Lifeline> GetAllPossibleLifelines()
        {
            return new List<Lifeline>() { new Lifeline() { ActionName = "Spin again", Used = false },
            new Lifeline() { ActionName = "Group song", Used = false },
             new Lifeline() { ActionName = "Shuffle song", Used = false } };
        }
    }
}
