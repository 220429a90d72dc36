/*
 * Holds the text for one display language, one string property per piece of UI text, plus two
 * lists of build-up lines for the winners screen.
 */
using System.Collections;
using System.Collections.Generic;
namespace AssemblyCSharp
{
  public class Language
  {
    /// <summary>
    /// Only the two build-up lists are created here, so callers can add to them straight away.
    /// Every string property stays null until it is assigned.
    /// </summary>
    public Language()
    {
      WinnersScreenBuildUpsPre = new List<string>();
      WinnersScreenBuildUpsPost = new List<string>();
    }
    public string Artwork { get; set; } 
    public string PlayGame { get; set; }
    public string Playlist { get; set; }
    public string ContinueButton { get; set; }
    public string BackButton { get; set; }
    public string RoundsCarousel { get; set; }
    public string RoundSpinPrompt { get; set; }
    public string SpinNowPrompt { get; set; }
    public string PerformerPrompt { get; set; }
    public string JudgesPrompt { get; set; }
    /// <summary>
    /// These are lists rather than single strings, so the winners screen can hold any number of pre
    /// and post build-up lines.
    /// </summary>
    public IList<string> WinnersScreenBuildUpsPre { get; set; }
    public IList<string> WinnersScreenBuildUpsPost { get; set; }
    public string WinningJourneyTitle { get; set; }
    public string WinningJourneySave { get; set; }
    public string WinningJourneySaved { get; set; }
    public string WinningJourneySaveError { get; set; }
    public string GyroWarning { get; set; }
    public string EndSpinButton { get; set; }
    public string PlayerOne { get; set; }
    public string PlayerTwo { get; set; }
    public string PlayerThree { get; set; }
    public string PlayerFour { get; set; }
    public string PlayerFive { get; set; }
    public string PlayerSix { get; set; }
  }
}
