// Stand-in for DevExpress.XtraSpellChecker: dictionaries and their shared storage keep the paths
// and cultures they are given; nothing is loaded and no text is changed.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.XtraSpellChecker
{
    public class SpellCheckerDictionaryBase
    {
        public SpellCheckerDictionaryBase() { }
        public SpellCheckerDictionaryBase(string dictionaryPath, CultureInfo culture) { DictionaryPath = dictionaryPath; Culture = culture; }

        public string DictionaryPath { get; set; }
        public CultureInfo Culture { get; set; }
        public string AlphabetPath { get; set; }
    }

    public class SpellCheckerISpellDictionary : SpellCheckerDictionaryBase
    {
        public SpellCheckerISpellDictionary() { }

        public SpellCheckerISpellDictionary(string dictionaryPath, string grammarPath, CultureInfo culture) : base(dictionaryPath, culture)
        {
            GrammarPath = grammarPath;
        }

        public string GrammarPath { get; set; }
    }

    public class SpellCheckerCustomDictionary : SpellCheckerDictionaryBase
    {
        public SpellCheckerCustomDictionary(string dictionaryPath, CultureInfo culture) : base(dictionaryPath, culture) { }
    }

    public class DictionaryCollection : List<SpellCheckerDictionaryBase> { }

    /// <summary>Dictionaries shared by several spell checkers.</summary>
    public class SharedDictionaryStorage : Component
    {
        public DictionaryCollection Dictionaries { get; } = new DictionaryCollection();
    }
}
