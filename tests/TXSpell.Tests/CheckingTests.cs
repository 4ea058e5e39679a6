/*
 * xUnit tests that build a TXSpell, run Check on short texts and compare the IncorrectWords it
 * reports. The dictionaries come either from the system's Hunspell folder or from a handmade xx_XX
 * dictionary. Each test makes its own instance through Create. Create sets the dictionary,
 * hyphenation and thesaurus folders and the language, then calls Create, because checking is
 * refused until Create has run. Incorrect wraps one Check and returns the flagged texts in list
 * order, so a test can compare whole arrays. The tests cover dictionary choice by language, affix
 * and compound rules, user dictionaries and their events, the IgnoreWord and IgnoreCase switches,
 * trial mode and the background trie.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace NorvoZo.Proofing.Tests
{
    public class CheckingTests
    {
        private const string Hunspell = "/usr/share/hunspell";

        // xx_XX.aff/.dic: SET ISO8859-1, PFX U "un", SFX S "s"/"ies", SFX D "ed"/"d", SFX A "ic" followed by SFX B "al"
        // after "sic", COMPOUNDFLAG X, COMPOUNDMIN 3
        private static readonly string Handmade = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "checking");

        /// <summary>
        /// The properties are set first and Create is called last;
        /// RejectsCheckingBeforeCreateAndNullArguments shows that Check throws until Create has
        /// run.
        /// </summary>
        private static TXSpell Create(string directory, string language)
        {
            TXSpell spell = new TXSpell();
            spell.DictionariesDirectoryPath = directory;
            spell.HyphenationListsDirectoryPath = "/usr/share/hyphen";
            spell.SynonymListsDirectoryPath = "/usr/share/mythes";
            spell.Language = language;
            spell.Create();
            return spell;
        }

        /// <summary>
        /// IncorrectWords holds the result of the latest Check, so the texts are read right after
        /// it; an empty array means nothing was flagged.
        /// </summary>
        private static string[] Incorrect(TXSpell spell, string text)
        {
            spell.Check(text);
            List<string> words = new List<string>();
            for (int i = 0; i < spell.IncorrectWords.Count; i++)
                words.Add(spell.IncorrectWords[i].Text);
            return words.ToArray();
        }

        [Fact]
        public void ChecksATextAgainstAHunspellDictionary()
        {
            TXSpell spell = Create(Hunspell, "en_US.dic");

            spell.Check("The quick brown fox jumpd over teh lazy dog");

            // Offsets count from 0. "The quick brown fox " is 20 characters, so "jumpd" starts at
            // 20 with length 5, and after "jumpd over " the word "teh" starts at 31. Index is the
            // word's place in the list, and Language stays null when no culture is passed.
            Assert.Equal(2, spell.IncorrectWords.Count);
            IncorrectWord first = spell.IncorrectWords[0], second = spell.IncorrectWords[1];
            Assert.Equal(new object[] { "jumpd", 20, 5, 0, null }, new object[] { first.Text, first.Start, first.Length, first.Index, first.Language });
            Assert.Equal(new object[] { "teh", 31, 3, 1 }, new object[] { second.Text, second.Start, second.Length, second.Index });
            // Inflected and prefixed forms of dictionary words pass, so this second Check flags
            // nothing.
            Assert.Empty(Incorrect(spell, "walked dogs happiest unhappy"));
        }

        [Fact]
        public void ChecksATextInALanguageWithItsDictionary()
        {
            // "(none)" loads no dictionary. The culture passed to Check then loads en_US.dic,
            // which appears in Dictionaries and is set on the flagged word as its Language.
            TXSpell spell = Create(Hunspell, "(none)");
            Assert.Equal(0, spell.Dictionaries.Count);

            spell.Check("teh dog", new CultureInfo("en-US"));

            IncorrectWord word = Assert.Single(spell.IncorrectWords.Cast<IncorrectWord>());
            Assert.Equal("teh", word.Text);
            Assert.Equal("en-US", word.Language.Name);
            Assert.Equal("en_US.dic", spell.Dictionaries[0].Name);
        }

        [Fact]
        public void RejectsCheckingBeforeCreateAndNullArguments()
        {
            ArgumentException notCreated = Assert.Throws<ArgumentException>(() => new TXSpell().Check("text"));
            Assert.Equal("Create must be called before this method can be used.", notCreated.Message);

            TXSpell spell = Create(Handmade, "(none)");
            // Both a null text and a null culture raise ArgumentNullException with the same
            // message.
            Assert.Contains("The parameter must not be null.", Assert.Throws<ArgumentNullException>(() => spell.Check(null)).Message);
            Assert.Contains("The parameter must not be null.", Assert.Throws<ArgumentNullException>(() => spell.Check("text", null)).Message);
        }

        [Fact]
        public void LanguageChoosesTheDictionaryFile()
        {
            TXSpell spell = Create(Handmade, "(none)");
            Assert.Equal(new[] { "xx_XX.dic" }, spell.AvailableDictionaries);
            // With "(none)" no dictionary takes part, so "walkball" is not flagged.
            Assert.Empty(Incorrect(spell, "walkball"));

            // "(Auto)" loads xx_XX.dic, the only dictionary in the folder. "walked" then passes by
            // the D suffix, while "walkball" fails because "walk" has no compound flag.
            spell.Language = "(Auto)";
            Assert.Equal("xx_XX.dic", spell.Dictionaries[0].Name);
            Assert.Equal(new[] { "walkball" }, Incorrect(spell, "walked walkball"));
        }

        [Fact]
        public void HandmadeAffixAndCompoundRulesCheckAsTheAffSays()
        {
            TXSpell spell = Create(Handmade, "xx_XX.dic");

            // accepted: prefix, suffix with and without strip, compound flag on both parts, suffix on the last part,
            // a word read in the .aff's encoding, a suffix on a suffix
            Assert.Empty(Incorrect(spell, "undo unhappy ladies walked walks baked football footballs ballfoot café cafés basical"));
            // rejected: no such flag, condition not met, part without compound flag, part below COMPOUNDMIN, affix twice,
            // a suffix on a suffix whose condition is not met
            Assert.Equal(new[] { "unwalk", "ladys", "bakeed", "walkball", "oxfoot", "dodo", "unladies", "heroical" },
                Incorrect(spell, "unwalk ladys bakeed walkball oxfoot dodo unladies heroic heroical"));
        }

        [Fact]
        public void AWordWithADotInTheDictionaryNeedsTheDotInTheText()
        {
            TXSpell spell = Create(Handmade, "xx_XX.dic");

            // Only the form with the dot passes: "etc." is accepted, the bare "etc" is flagged,
            // and "do" passes.
            Assert.Equal(new[] { "etc" }, Incorrect(spell, "etc. do etc"));
        }

        [Fact]
        public void AddedDictionariesCheckTooAndAddRemoveRaiseEvents()
        {
            string directory = Debian.NewDirectory();
            // The .txd is a plain list with one word per line.
            File.WriteAllLines(Path.Combine(directory, "mine.txd"), new[] { "Obtezorix" });
            TXSpell spell = Create(Hunspell, "en_US.dic");
            List<string> events = new List<string>();
            spell.m_hdlDictionaryAddedHandler += (sender, e) => events.Add("+" + e.Dictionary.Name);
            spell.m_hdlDictionaryRemovedHandler += (sender, e) => events.Add("-" + e.Dictionary.Name);

            UserDictionary user = new UserDictionary(Path.Combine(directory, "mine.txd"));
            // Add returns the new index; the Hunspell dictionary sits at 0, so the user dictionary
            // lands at 1.
            Assert.Equal(1, spell.Dictionaries.Add(user));
            Assert.Equal(new[] { "teh" }, Incorrect(spell, "Obtezorix teh"));
            // Turning off IsSpellCheckingEnabled keeps the dictionary in the list but stops its
            // words from passing.
            user.IsSpellCheckingEnabled = false;
            Assert.Equal(new[] { "Obtezorix", "teh" }, Incorrect(spell, "Obtezorix teh"));
            spell.Dictionaries.Remove(user);

            Assert.Equal(new[] { "+mine.txd", "-mine.txd" }, events);
            Assert.Equal(1, spell.Dictionaries.Count);
            // A path to mine.txt, a file the test never writes, is refused with -1.
            Assert.Equal(-1, spell.Dictionaries.Add(new UserDictionary(Path.Combine(directory, "mine.txt"))));
        }

        [Fact]
        public void AWordAddedToAUserDictionaryPassesAndIsKeptInItsTxd()
        {
            string directory = Debian.NewDirectory();
            string file = Path.Combine(directory, "mine.txd");
            File.WriteAllText(file, "");
            TXSpell spell = Create(Hunspell, "en_US.dic");
            UserDictionary user = new UserDictionary(file);
            spell.Dictionaries.Add(user);
            List<string> events = new List<string>();
            spell.m_hdlUserDictionaryWordAdded += (sender, e) => events.Add("+" + e.AddedWord);
            spell.m_hdlUserDictionaryWordRemoved += (sender, e) => events.Add("-" + e.RemovedWord);
            // The word is flagged before AddWord, so its later pass comes from the user
            // dictionary.
            Assert.Equal(new[] { "frobnicate" }, Incorrect(spell, "frobnicate"));

            user.AddWord("frobnicate");

            // The added word passes with a trailing dot and with a capital first letter. The .txd
            // already holds it on disk, and a second TXSpell that loads the file accepts it too.
            Assert.Empty(Incorrect(spell, "frobnicate. Frobnicate"));
            Assert.Equal(new[] { "frobnicate" }, File.ReadAllLines(file));
            TXSpell other = Create(Hunspell, "en_US.dic");
            other.Dictionaries.Add(new UserDictionary(file));
            Assert.Empty(Incorrect(other, "frobnicate"));

            // RemoveWord undoes both: the word is flagged again and the file is emptied. One added
            // event and one removed event are raised, in that order.
            user.RemoveWord("frobnicate");
            Assert.Equal(new[] { "frobnicate" }, Incorrect(spell, "frobnicate"));
            Assert.Empty(File.ReadAllLines(file));
            Assert.Equal(new[] { "+frobnicate", "-frobnicate" }, events);
        }

        [Fact]
        public void IgnoreWordSkipsCapitalsNumbersEmailsUrlsAndRepeatedWords()
        {
            TXSpell spell = Create(Hunspell, "en_US.dic");
            const string text = "Mail jdoe@exmple.org. See http://www.exmple.org/abc for QWERTYX abc123 and the the end";

            // Under the default setting the address, the URL, the all-capital word and the word
            // with digits are skipped. Only the repeated "the" is reported, marked IsDuplicate,
            // and its start 79 is that of the second "the".
            Assert.Equal(new[] { "the" }, Incorrect(spell, text));
            Assert.True(spell.IncorrectWords[0].IsDuplicate);
            Assert.Equal(79, spell.IncorrectWords[0].Start);

            spell.IgnoreWord = TXSpell.IgnoreWordSettings.Duplicated;
            // With just Duplicated set, repeats pass, but the four other kinds are flagged again
            // in text order.
            Assert.Equal(new[] { "jdoe@exmple.org", "http://www.exmple.org/abc", "QWERTYX", "abc123" }, Incorrect(spell, text));

            // Never cannot be combined with another flag, so the setter throws.
            Assert.Equal("This combination of IgnoreWord settings is not allowed.", Assert.Throws<ArgumentException>(
                () => spell.IgnoreWord = TXSpell.IgnoreWordSettings.Never | TXSpell.IgnoreWordSettings.WithNumbers).Message);
        }

        [Fact]
        public void IgnoreCaseDecidesWhichCapitalisationsPass()
        {
            TXSpell spell = Create(Hunspell, "en_US.dic");
            // Duplicated alone stops IgnoreWord from skipping all-capital words, so "WALKED"
            // reaches the IgnoreCase rules.
            spell.IgnoreWord = TXSpell.IgnoreWordSettings.Duplicated;
            const string text = "Walked wAlked WALKED paris";

            // WordBegin ignores the case of the first letter: "Walked" and "paris" pass, while an
            // inner capital or all capitals still fail.
            spell.IgnoreCase = TXSpell.IgnoreCaseSettings.WordBegin;
            Assert.Equal(new[] { "wAlked", "WALKED" }, Incorrect(spell, text));
            // Adding AllUpper to Never lets only the all-capital form pass.
            spell.IgnoreCase = TXSpell.IgnoreCaseSettings.Never | TXSpell.IgnoreCaseSettings.AllUpper;
            Assert.Equal(new[] { "Walked", "wAlked", "paris" }, Incorrect(spell, text));
            // "Walked" and "WALKED" pass here, but "paris" stays flagged, although it passed under
            // WordBegin.
            spell.IgnoreCase = TXSpell.IgnoreCaseSettings.AllUpper | TXSpell.IgnoreCaseSettings.WordBeginUpper;
            Assert.Equal(new[] { "wAlked", "paris" }, Incorrect(spell, text));
            // Always accepts every capitalisation of these words.
            spell.IgnoreCase = TXSpell.IgnoreCaseSettings.Always;
            Assert.Empty(Incorrect(spell, text));

            Assert.Equal("This combination of IgnoreCase settings is not allowed.", Assert.Throws<ArgumentException>(
                () => spell.IgnoreCase = TXSpell.IgnoreCaseSettings.Always | TXSpell.IgnoreCaseSettings.Never).Message);
        }

        [Fact]
        public void TrialModeFlagsWordsBeginningWithZ()
        {
            TXSpell spell = Create(Hunspell, "en_US.dic");

            // In trial mode every word beginning with z or Z is flagged.
            Assert.True(spell.isTrialMode);
            Assert.Equal(new[] { "zebra", "Zurich" }, Incorrect(spell, "A zebra in Zurich"));
        }

        [Fact]
        public void TheTrieCompletedInTheBackgroundChecksAlike()
        {
            TXSpell spell = Create(Hunspell, "en_US.dic");
            const string text = "The quick brown fox jumpd over teh lazy dog, walked happiest";
            Assert.Equal(new[] { "jumpd", "teh" }, Incorrect(spell, text));

            // Polls at most 600 times 50 ms, 30 seconds in all, until the first dictionary reports
            // its trie built; the results are then compared with the ones taken earlier.
            for (int i = 0; i < 600 && !spell.Dictionaries[0].m_bTrieCreated; i++)
                Thread.Sleep(50);

            Assert.True(spell.Dictionaries[0].m_bTrieCreated);
            Assert.Equal(new[] { "jumpd", "teh" }, Incorrect(spell, text));
        }
    }
}
