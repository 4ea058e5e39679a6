/*
 * Tests the synonym lookup of TXSpell against the English list that Debian.CreateEnglish provides
 * and against a German list read from a folder next to the test binaries. They check that lookups
 * fall back across letter case and that a word absent from the list gives no groups. They also
 * check that asking again for an already held culture reuses its list, that a disabled list or
 * null text is handled, and that a list file is decoded in its own encoding.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using Xunit;

namespace NorvoZo.Proofing.Tests
{
    public class SynonymTests
    {
        /// <summary>
        /// Folder under the test output directory holding the German list th_de_DE.dat.
        /// </summary>
        private static readonly string German = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "synonyms");

        /// <summary>
        /// Flattens the groups into one array of their synonyms in group order, so tests can
        /// compare words without caring how they are grouped.
        /// </summary>
        private static string[] Words(SynonymGroup[] groups)
        {
            return groups.SelectMany(g => g.Synonyms).ToArray();
        }

        [Fact]
        public void CreatesTheSynonymGroupsOfAWordFromTheDefaultList()
        {
            TXSpell spell = Debian.CreateEnglish();

            SynonymGroup[] happy = spell.CreateSynonyms("happy");
            Assert.Contains("glad", Words(happy));
            Assert.Contains("felicitous", Words(happy));
            // Capitalised input must give the same words as the lower-case entry.
            Assert.Equal(Words(happy), Words(spell.CreateSynonyms("Happy")));
            Assert.Empty(spell.CreateSynonyms("qwzxy"));

            // the list of the culture is the one already held: it is not added twice
            Assert.Equal(Words(happy), Words(spell.CreateSynonyms("happy", new CultureInfo("en-US"))));
            // Still one list after the culture-specific call, so the en-US list was found among
            // those already held.
            Assert.Equal(1, spell.SynonymLists.Count);

            // the lists of a folder are its .dat files
            spell.SynonymListsDirectoryPath = German;
            Assert.Equal(new[] { "th_de_DE.dat" }, spell.AvailableSynonymLists);
        }

        [Fact]
        public void GivesNothingForADisabledListOrAZWordInTrialModeAndRejectsNullText()
        {
            TXSpell spell = Debian.CreateEnglish();
            SynonymList list = spell.SynonymLists[0];

            // A word beginning with z gives no groups here.
            Assert.Empty(spell.CreateSynonyms("zebra"));
            ArgumentNullException nullText = Assert.Throws<ArgumentNullException>(() => spell.CreateSynonyms(null, list));
            // The test expects ParamName to carry the resource text, not a parameter name.
            Assert.Equal(new ResourceManager(typeof(TXSpell)).GetString("ERR_PARAMETER_IS_NULL"), nullText.ParamName);

            list.IsCreateSynonymsEnabled = false;
            // The flag is read on every lookup, so both the default overload and the overload
            // naming the list give nothing once it is false.
            Assert.Empty(spell.CreateSynonyms("happy"));
            Assert.Empty(spell.CreateSynonyms("happy", list));
        }

        [Fact]
        public void ReadsAListInTheEncodingItNamesAndPrefersTheWordAsWritten()
        {
            TXSpell spell = Debian.CreateEnglish();
            SynonymList german = new SynonymList(Path.Combine(German, "th_de_DE.dat"));

            SynonymGroup gross = Assert.Single(spell.CreateSynonyms("Groß", german));
            Assert.Equal("(Adjektiv)", gross.Meaning);
            Assert.Equal(new[] { "riesig", "übergroß" }, gross.Synonyms);
            // "Weg" and "WEG" give different synonyms, so the exact spelling is matched before any
            // case-insensitive fallback.
            Assert.Equal(new[] { "Pfad", "Straße" }, Words(spell.CreateSynonyms("Weg", german)));
            Assert.Equal(new[] { "fort" }, Words(spell.CreateSynonyms("WEG", german)));
        }
    }
}
