/*
 * Writes the winner's name and score into a Text, using "STARS" for scores above 1 and "STAR"
 * otherwise, so a score of exactly 1 or a fractional score below it reads "STAR".
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace AssemblyCSharp
{
	public class WinnersScene : MonoBehaviour
	{
		private IGameService _gameService;

		public GameObject WinnersName;

		[Inject]
		public void Construct(IGameService gameService)
		{
			_gameService = gameService;
		}

		private void Start()
		{
			var winner = _gameService.GetWinner();
			
			Text t = WinnersName.GetComponent<Text>();

			string winnerString = string.Empty;

			winnerString = winner.Player.Name + " WON WITH ";

			if (winner.PlayerScore > 1)
			{
				winnerString = winnerString + " " + winner.PlayerScore + " STARS";
			}
			else
			{
				winnerString = winnerString + " " + winner.PlayerScore + " STAR";
			}
			
			t.text = winnerString;
		}
	}
}
