/*
 * Holds one parsed row of the locales file: the language, the property name and the text value.
 */
using System;

namespace AssemblyCSharp
{
	public class LanguageLine
    {
        public LanguageLine(string[] line)
        {
            // Fewer than three fields throws, and any fields past the third are ignored.
            if (line.Length < 3)
            {
                throw new Exception("Locales file format incorrect");
            }
            Language = line[0];
            Property = line[1];
            Value = line[2];
        }

        public string Language { get; set; }
        public string Property { get; set; }
        public string Value { get; set; }
    }
}
