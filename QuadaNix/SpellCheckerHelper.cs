/*
 * Fills an empty shared spell-checker dictionary storage with two US English dictionaries, one in
 * ISpell format and one custom word list, both loaded from fixed file paths.
 */
using System.Globalization;
using DevExpress.XtraSpellChecker;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace QuadaNix
{
    public class SpellCheckerHelper
    {
        public static void AddDictionaries(SharedDictionaryStorage storage)
        {
            // Both dictionaries share this culture, so they apply to the same language.
            CultureInfo culture = new CultureInfo("en-us");
            // A storage that already holds any dictionary is left unchanged, so repeated calls add
            // no duplicates.
            if (storage.Dictionaries.Count == 0)
            {
                SpellCheckerISpellDictionary dictionary = new SpellCheckerISpellDictionary();
                dictionary.DictionaryPath = @"C:\Program Files\Developer Express .NET v8.3\Demos\Data\american.xlg";
                dictionary.GrammarPath = @"C:\Program Files\Developer Express .NET v8.3\Demos\Data\english.aff";
                dictionary.AlphabetPath = @"C:\Program Files\Developer Express .NET v8.3\Demos\Data\EnglishAlphabet.txt";
                dictionary.Culture = culture;
                storage.Dictionaries.Add(dictionary);
                // The custom dictionary gets the same culture as the ISpell one added above.
                SpellCheckerCustomDictionary customDictionary = new SpellCheckerCustomDictionary(@"C:\Program Files\Developer Express .NET v8.3\Demos\Data\CustomEnglish.dic", culture);
                storage.Dictionaries.Add(customDictionary);
            }
        }
    }
}
