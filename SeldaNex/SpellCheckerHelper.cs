/*
 * Fills a shared spell-checker dictionary storage with an en-US ISpell dictionary, its alphabet
 * file and a custom English word list, all loaded from fixed absolute file paths.
 */
using System.Globalization;

using DevExpress.Utils;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraSpellChecker.Native;

namespace SeldaNex
{
    public class SpellCheckerHelper
    {
        public static void AddDictionaries(SharedDictionaryStorage storage)
        {
            CultureInfo englishCulture = new CultureInfo("en-us");

            // Dictionaries are added only when the storage is empty, so calling this again on the
            // same storage adds no duplicates.
            if (storage.Dictionaries.Count == 0)
            {
                // Built from the word-list file and the affix file, both for the en-US culture.
                SpellCheckerISpellDictionary dictionaryEnUS = new SpellCheckerISpellDictionary(
                    "C:\\Program Files\\Developer Express .NET v8.3\\Demos\\Data\\american.xlg",
                    "C:\\Program Files\\Developer Express .NET v8.3\\Demos\\Data\\english.aff",
                    englishCulture);
                dictionaryEnUS.AlphabetPath = "C:\\Program Files\\Developer Express .NET v8.3\\Demos\\Data\\EnglishAlphabet.txt";
                storage.Dictionaries.Add(dictionaryEnUS);

                SpellCheckerCustomDictionary dictionaryCustomEn = new SpellCheckerCustomDictionary(
                    "C:\\Program Files\\Developer Express .NET v8.3\\Demos\\Data\\CustomEnglish.dic",
                    englishCulture);
                storage.Dictionaries.Add(dictionaryCustomEn);
            }
        }
    }
}
