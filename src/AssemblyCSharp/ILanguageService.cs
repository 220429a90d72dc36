/*
 * Contract to list, read and switch the active Language, and to pick one phrase from a list.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface ILanguageService
	{
		IList<string> GetAvailableLanguages();
		Language Language { get; set; }
		void SetNewLanguage(string language);

		string GetRandom(IList<string> phrases);
	}
}
