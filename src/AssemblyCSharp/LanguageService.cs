/*
 * Loads the tab-separated locales file from the app's assets and fills a Language object by
 * reflection. Each string or string-list property is matched by name against rows for the chosen
 * language, with English as the fallback. The chosen language is kept in Prefs: the constructor
 * loads it, and SetNewLanguage switches it, reloads, and renames stock player names through the
 * injected players service. Every lookup reads the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace AssemblyCSharp
{
	public class LanguageService : ILanguageService
    {
        private IPlayersService _playersService;

        [Inject]
        public void Construct(IPlayersService playersService)
        {
            _playersService = playersService;

            if (_playersService == null)
            {
                Debug.Log("Player service is null");
            }
            else
            {
                Debug.Log("Player service is contructed");
            }

        }

        /// <summary>
        /// Used when Prefs holds a language that is not in the file, and as the fallback for
        /// properties a language lacks.
        /// </summary>
        const string DefaultLanguage = "English";
        /// <summary>
        /// The language is loaded at construction, before the players service is injected; loading
        /// does not need that service.
        /// </summary>
        public LanguageService()
        {
            InitLanguages();
        }

		public Language Language { get; set; }
		
        /// <summary>
        /// Player names that still equal the old language's defaults are first marked "Change",
        /// then the language is reloaded, then marked names take the new defaults, so custom names
        /// survive. For example, a first player named the old PlayerOne gets the new PlayerOne.
        /// </summary>
        public void SetNewLanguage(string language)
        {
            var languages = GetAvailableLanguages();

            if (languages.Any(x => x == language))
            {
                Prefs.SetLanguageValue(language);
                // The six fixed indexes need at least six players, and GetAllPlayers includes
                // unselected ones.
                Players players = _playersService.GetAllPlayers();

                if (players.AllPlayers[0].Name == Language.PlayerOne)
                {
                    players.AllPlayers[0].Name = "Change";
                }


                if (players.AllPlayers[1].Name == Language.PlayerTwo)
                {
                    players.AllPlayers[1].Name = "Change";
                }
                if (players.AllPlayers[2].Name == Language.PlayerThree)
                {
                    players.AllPlayers[2].Name = "Change";
                }
                if (players.AllPlayers[3].Name == Language.PlayerFour)
                {
                    players.AllPlayers[3].Name = "Change";
                }
                if (players.AllPlayers[4].Name == Language.PlayerFive)
                {
                    players.AllPlayers[4].Name = "Change";
                }
                if (players.AllPlayers[5].Name == Language.PlayerSix)
                {
                    players.AllPlayers[5].Name = "Change";
                }

                // Rebuilds Language from the Prefs value just written.
                InitLanguages();

                if (players.AllPlayers[0].Name == "Change")
                {
                    players.AllPlayers[0].Name = Language.PlayerOne;
                }


                if (players.AllPlayers[1].Name == "Change")
                {
                    players.AllPlayers[1].Name = Language.PlayerTwo;
                }
                if (players.AllPlayers[2].Name == "Change")
                {
                    players.AllPlayers[2].Name = Language.PlayerThree;
                }
                if (players.AllPlayers[3].Name == "Change")
                {
                    players.AllPlayers[3].Name = Language.PlayerFour;
                }
                if (players.AllPlayers[4].Name == "Change")
                {
                    players.AllPlayers[4].Name = Language.PlayerFive;
                }
                if (players.AllPlayers[5].Name == "Change")
                {
                    players.AllPlayers[5].Name = Language.PlayerSix;
                }



                _playersService.Save(players);
            }
            else
            {
                Debug.Log("Incorrect language set");
            }
        }

        public IList<string> GetAvailableLanguages()
        {
            IList<LanguageLine> languageLines = ReadLanguageLinesFromFile();
            return GetAvailableLanguages(languageLines);
        }

        /// <summary>
        /// Reads the file and resets Prefs to English if its stored language is not listed. It then
        /// builds Language with the English rows as fallback, unless English itself is chosen.
        /// </summary>
        private void InitLanguages()
        {
            IList<LanguageLine> languageLines = ReadLanguageLinesFromFile();
            IList<string> availableLanguage = GetAvailableLanguages(languageLines);

            string prefsLanguage = Prefs.GetLanguageValue();
            if (!availableLanguage.Any(x => x == prefsLanguage))
            {
                Prefs.SetLanguageValue(DefaultLanguage);
                prefsLanguage = DefaultLanguage;
            }

            var defaultLanguageProperties = languageLines.Where(x => x.Language == DefaultLanguage).ToList();

            if(prefsLanguage == DefaultLanguage)
            {
				Language = SetLanguageObject(defaultLanguageProperties);

			}
            else
            {
                var currentLanguageProperties = languageLines.Where(x => x.Language == prefsLanguage).ToList();

                Language = SetLanguageObject(currentLanguageProperties, defaultLanguageProperties);
			}
		}

		/// <summary>
		/// Walks Language's public properties. A string property takes the first matching row, an
		/// IList&lt;string&gt; property takes every matching row in file order, and any other type
		/// is only logged. A missing string becomes empty, and a missing list stays empty.
		/// </summary>
		Language SetLanguageObject(IList<LanguageLine> primaryLanguage, IList<LanguageLine> fallbackLanguage = null)
        {
            var currentLanguage = new Language();
            var properties = currentLanguage.GetType().GetProperties();

            foreach (var property in properties)
            {
                if (property.PropertyType == typeof(string))
                {
                   string value = string.Empty;
                    var found = primaryLanguage.FirstOrDefault(x => x.Property == property.Name);

                    // The fallback is applied per property, so a language may define only some of
                    // its entries.
                    if (found == null && fallbackLanguage != null)
                        found = fallbackLanguage.FirstOrDefault(x => x.Property == property.Name);

                    if (found != null)
                        value = found.Value;
                    else
                    {
                        Debug.Log("ERROR: Language Property name : " + property.Name + " could not find corresponding value");

                    }
                    // The property is always set, even to an empty string, so no string property
                    // is left null.
                    property.SetValue(currentLanguage, value, null);
                    Debug.Log("String Property name : " + property.Name + " value : " + property.GetValue(currentLanguage, null));
                }
                else if (property.PropertyType.Name == typeof(IList<string>).Name)
                {


                    IList<string> items = new List<string>();
                    var founds = primaryLanguage.Where(x => x.Property == property.Name).ToList();
                    // Because && binds tighter than ||, the fallback is used only when the primary
                    // language has no rows for this list and a fallback exists.
                    if (founds == null || !founds.Any() && fallbackLanguage != null)
                        founds = fallbackLanguage.Where(x => x.Property == property.Name).ToList();

                    if (founds != null && founds.Any())
                    {
                        items = founds.Select(x => x.Value).ToList();
                    }
                    else
                    {
                        Debug.Log("Property name : " + property.Name + " could not find corresponding list");
                    }
                    property.SetValue(currentLanguage, items, null);
                    var b = (IList<string>)property.GetValue(currentLanguage, null);
                    Debug.Log("List Property name : " + property.Name + " value : " + b.Count);
                }
                else
                {
                    Debug.Log("ERROR: Language Unknown Type Found " + property.PropertyType.Name);
                }

            }
            return currentLanguage;
        }

        /// <summary>
        /// Distinct keeps the languages in the order they first appear in the file.
        /// </summary>
        private IList<string> GetAvailableLanguages(IList<LanguageLine> languageLines)
        {
            var languages = languageLines.Select(x => x.Language).Distinct().ToList();

            return languages;
        }

        private IList<LanguageLine> ReadLanguageLinesFromFile()
        {

            IList<LanguageLine> languageLines = new List<LanguageLine>();
            string assetPath = String.Empty;
            assetPath = "jar:file://" + Application.dataPath + "!/assets/";

            assetPath = Path.Combine(assetPath, "locales.txt");

            WWW wwwLocalFile = new WWW(assetPath);
            // Spins until the load finishes, so the call blocks the calling thread.
            while (!wwwLocalFile.isDone) { }

            

            string strLine;
            using (var localizationFile = new StreamReader(new MemoryStream(wwwLocalFile.bytes)))
            {
                // The first line is a header and is skipped.
                localizationFile.ReadLine();
                while ((strLine = localizationFile.ReadLine()) != null)
                {

                    // Empty fields are dropped, so each row needs three non-empty tab-separated
                    // fields; a blank line yields no fields, and LanguageLine throws.
                    var splitLine = strLine.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    var line = new LanguageLine(splitLine);
                    languageLines.Add(line);
                }
                localizationFile.Close();
            }
            wwwLocalFile.Dispose();

            return languageLines;
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its maximum, so the index runs from 0 to Count -
        /// 1; an empty list throws.
        /// </summary>
        public string GetRandom(IList<string> phrases)
        {
            return phrases[UnityEngine.Random.Range(0, phrases.Count)];
        }
    }
}
