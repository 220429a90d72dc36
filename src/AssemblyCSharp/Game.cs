/*
 * Saved game record. Newtonsoft.Json serialises the master state, round count, rounds and
 * lifelines. Playlist and Players are marked JsonIgnore, so they must be attached separately after
 * loading.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
namespace AssemblyCSharp
{
  public class Game : IRepo
  {
    public MasterState MasterState { get; set; }

    public int QuantityRounds { get; set; }

    public IList<Round> Rounds { get; set; }
    public IList<Lifeline> Lifelines { get; set; }

    [JsonIgnore]
    public Playlist Playlist { get; set; }

    [JsonIgnore]
    public Players Players { get; set; }
  }
}
