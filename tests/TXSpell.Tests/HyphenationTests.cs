/*
 * Tests hyphenate words with Debian's en_US patterns, copied into a temporary folder beside a .aff
 * file, and with a small dictionary of compound parts. Create points the dictionaries at that data
 * and the hyphenation lists at the copy, and sets the synonym language to "(none)".
 * GetHyphenationPoints returns 0, every allowed break and the word length in ascending order.
 * GetHyphenationPoint returns the break at or before a position. The tests cover list choice by
 * language, the folder listing, compound-only breaks and the limits each HyphenationList keeps.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using Xunit;

namespace NorvoZo.Proofing.Tests
{
    public class HyphenationTests
    {
        // Data/hyph/en_US.dic: the compound parts finger, print, sun, flower (COMPOUNDFLAG)
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "hyph");
        // Debian's en_US patterns, under both names the package gives them, beside a file that is no list
        private static readonly string Lists = Debian.NewDirectory("/usr/share/hyphen/hyph_en_US.dic",
            "/usr/share/hyphen/hyph_en_Latn_US.dic", Path.Combine(Data, "en_US.aff"));

        private static TXSpell Create()
        {
            TXSpell spell = new TXSpell();
            spell.DictionariesDirectoryPath = Data;
            spell.HyphenationListsDirectoryPath = Lists;
            spell.SynonymLanguage = "(none)";
            spell.Create();
            return spell;
        }

        [Fact]
        public void GivesEveryBreakOfAWordFromTheListOfTheDictionaryLanguage()
        {
            TXSpell spell = Create();

            // Of the two copies, hyph_en_US.dic is the one selected as default.
            Assert.Equal("hyph_en_US.dic", spell.HyphenationLists.Cast<HyphenationList>().Single(l => l.IsSelectedAsDefault).Name);
            // "hyphenation" breaks at 2 and 6 between its bounds 0 and 11. "well-known" breaks
            // right after the hyphen, at 5.
            Assert.Equal(new[] { 0, 2, 6, 11 }, spell.GetHyphenationPoints("hyphenation"));
            Assert.Equal(new[] { 0, 3, 6, 8 }, spell.GetHyphenationPoints("computer"));
            Assert.Equal(new[] { 0, 5, 10 }, spell.GetHyphenationPoints("well-known"));

            // a pattern character above U+00FF, the apostrophe ’, belongs to the words
            string apostrophe = Debian.NewDirectory();
            // The file names its encoding on the first line. In the pattern "1’" the odd digit
            // allows a break before the apostrophe, so "rock’n’roll" breaks at 4 and 6.
            File.WriteAllLines(Path.Combine(apostrophe, "hyph_en_GB.dic"), new[] { "UTF-8", "1’" });
            spell.HyphenationListsDirectoryPath = apostrophe;
            Assert.Equal(new[] { 0, 4, 6, 11 }, spell.GetHyphenationPoints("rock’n’roll"));
        }

        [Fact]
        public void GivesTheBestBreakAtOrBeforeAPosition()
        {
            TXSpell spell = Create();

            // The break at or before 7 is 6, the one at or before 5 is 2, and a position past the
            // end gives the word length 11.
            Assert.Equal(6, spell.GetHyphenationPoint("hyphenation", 7));
            Assert.Equal(2, spell.GetHyphenationPoint("hyphenation", 5, new CultureInfo("en-US")));
            Assert.Equal(11, spell.GetHyphenationPoint("hyphenation", 20));
        }

        [Fact]
        public void TakesTheListOfACultureOrOfItsLanguageAndNoneForAnother()
        {
            TXSpell spell = Create();

            // en-GB gets the en_US breaks, de-DE gets only the word bounds, and the list
            // collection still holds a single list afterwards.
            Assert.Equal(new[] { 0, 2, 6, 11 }, spell.GetHyphenationPoints("hyphenation", new CultureInfo("en-GB")));
            Assert.Equal(new[] { 0, 11 }, spell.GetHyphenationPoints("hyphenation", new CultureInfo("de-DE")));
            Assert.Single(spell.HyphenationLists);
        }

        [Fact]
        public void ListsOnlyTheHyphenationFilesOfTheFolder()
        {
            TXSpell spell = Create();

            // The .aff copied beside the patterns is not listed.
            Assert.Equal(new[] { "hyph_en_Latn_US.dic", "hyph_en_US.dic" }, spell.AvailableHyphenationLists.OrderBy(n => n, StringComparer.Ordinal));

            spell.HyphenationListsDirectoryPath = Data;
            Assert.Empty(spell.AvailableHyphenationLists);
            // The data folder holds no hyphenation lists, so no breaks are found.
            Assert.Equal(new[] { 0, 11 }, spell.GetHyphenationPoints("hyphenation"));

            // a folder deleted since it was set holds no lists
            string deleted = Debian.NewDirectory();
            spell.HyphenationListsDirectoryPath = deleted;
            Directory.Delete(deleted);
            // A folder deleted after it was set yields an empty listing rather than an exception.
            Assert.Empty(spell.AvailableHyphenationLists);
        }

        [Fact]
        public void GivesTheWholeWordWithNoListAndHyphenatesAgainWhenOneIsChosen()
        {
            TXSpell spell = Create();

            // With "(none)" only the bounds come back, and GetHyphenationPoint returns 0.
            spell.HyphenationLanguage = "(none)";
            Assert.Equal(new[] { 0, 11 }, spell.GetHyphenationPoints("hyphenation"));
            Assert.Equal(0, spell.GetHyphenationPoint("hyphenation", 7));

            spell.HyphenationLanguage = "hyph_en_Latn_US.dic";
            Assert.Equal(new[] { 0, 2, 6, 11 }, spell.GetHyphenationPoints("hyphenation"));
            // the list takes its language from the file name, so the compound parts are found
            spell.HyphenationLists.Cast<HyphenationList>().Single(l => l.IsSelectedAsDefault).UseOnlyCompoundHyphenationPoints = true;
            Assert.Equal(new[] { 0, 6, 11 }, spell.GetHyphenationPoints("fingerprint"));
        }

        [Fact]
        public void BreaksACompoundAtItsJunctionWhenOnlyCompoundPointsAreUsed()
        {
            TXSpell spell = Create();
            HyphenationList list = spell.HyphenationLists[0];

            // The patterns alone break "sunflower" at 3 and 7. With compound points only, just the
            // junction at 3 remains, and "hyphenation", which is no compound, gets none.
            Assert.Equal(new[] { 0, 3, 7, 9 }, spell.GetHyphenationPoints("sunflower"));
            list.UseOnlyCompoundHyphenationPoints = true;
            Assert.Equal(new[] { 0, 3, 9 }, spell.GetHyphenationPoints("sunflower"));
            Assert.Equal(new[] { 0, 6, 11 }, spell.GetHyphenationPoints("fingerprint"));
            Assert.Equal(new[] { 0, 11 }, spell.GetHyphenationPoints("hyphenation"));

            // a compound the checker has learned is stored as one word with its part lengths
            spell.Check("fingerprint");
            Assert.Equal(new[] { 0, 6, 11 }, spell.GetHyphenationPoints("fingerprint"));
        }

        [Fact]
        public void KeepsTheLimitsOfTheList()
        {
            TXSpell spell = Create();
            HyphenationList list = spell.HyphenationLists[0];

            // With 3 characters required at the end, the break at 6 in "computer", which leaves 2,
            // is dropped.
            list.MinCharsAtWordEnd = 3;
            Assert.Equal(new[] { 0, 3, 8 }, spell.GetHyphenationPoints("computer"));

            // All-capital words are broken by default; turning HyphenateCapitalizedWords off
            // leaves only the bounds.
            Assert.Equal(new[] { 0, 2, 5, 7, 8, 12 }, spell.GetHyphenationPoints("ABBREVIATION"));
            list.HyphenateCapitalizedWords = false;
            Assert.Equal(new[] { 0, 12 }, spell.GetHyphenationPoints("ABBREVIATION"));

            list.MinSyllablesBeforeCompoundHyphenationPoint = 2;
            // With MinSyllablesBeforeCompoundHyphenationPoint set to 2, "fingerprint" still breaks
            // at 6.
            Assert.Equal(new[] { 0, 6, 11 }, spell.GetHyphenationPoints("fingerprint"));
        }

        [Fact]
        public void RejectsANegativePosition()
        {
            ResourceManager resources = new ResourceManager(typeof(TXSpell));
            TXSpell spell = Create();

            // A negative position throws ArgumentException with the ERR_NEGATIVE_DEVIDE_POSITION
            // message.
            ArgumentException e = Assert.Throws<ArgumentException>(() => spell.GetHyphenationPoint("hyphenation", -1));
            Assert.Equal(resources.GetString("ERR_NEGATIVE_DEVIDE_POSITION"), e.Message);
        }
    }
}
