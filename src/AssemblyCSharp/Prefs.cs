/*
 * Reads and writes the number of rounds and the language choice in PlayerPrefs. Each getter first
 * stores a default when its key is missing, so later reads always find a value.
 */
using System.Text;
using UnityEngine;
namespace AssemblyCSharp
{
  public static class Prefs
  {
    public const int RoundsDefault = 10;
    public const string RoundsKey = "RoundsKey";
    public const string LanguageKey = "LanguageKey";
    
    public static int GetRoundsValue()
    {
      // On the first read, the default of 10 is written and saved before it is returned.
      if (!PlayerPrefs.HasKey(RoundsKey))
      {
        PlayerPrefs.SetInt(RoundsKey, RoundsDefault);
        PlayerPrefs.Save();
      }
      return PlayerPrefs.GetInt(RoundsKey);
    }

    /// <summary>
    /// Text that does not parse, or "0", leaves the stored count unchanged, though Save still runs.
    /// For example, "abc" parses to 0 and is skipped.
    /// </summary>
    public static void SetRoundsValue(string value)
    {
      int roundsValue = 0;
      int.TryParse(value, out roundsValue);
      if(roundsValue != 0)
      {
        PlayerPrefs.SetInt(RoundsKey, roundsValue);
      }
      PlayerPrefs.Save();
    }

    public static string GetLanguageValue()
    {
      if(!PlayerPrefs.HasKey(LanguageKey))
      {
        // The seed is the SystemLanguage enum name, such as "English".
        SetLanguageValue(Application.systemLanguage.ToString());
      }
      return PlayerPrefs.GetString(LanguageKey);
    }

    public static void SetLanguageValue(string language)
    {
      PlayerPrefs.SetString(LanguageKey, language);
      PlayerPrefs.Save();
    }
  }
}
