/*
 * Asks a freshly built English instance for suggestions and checks their order, count, casing and
 * sources. It also checks the cases that give none: a dictionary with suggestions turned off,
 * trial mode for a word starting with z, and a null word.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace NorvoZo.Proofing.Tests
{
    public class SuggestionTests
    {
        /// <summary>
        /// CreateSuggestions fills Suggestions on the instance; only the texts are returned, best
        /// first.
        /// </summary>
        private static string[] Suggest(TXSpell spell, string word)
        {
            spell.CreateSuggestions(word);
            return spell.Suggestions.Cast<Suggestion>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void SuggestsTheClosestDictionaryWordsBestFirst()
        {
            TXSpell spell = Debian.CreateEnglish();

            Assert.Contains("the", Suggest(spell, "teh").Take(3));
            Assert.Equal("receive", Suggest(spell, "recieve")[0]);
            Assert.Contains("spelling", Suggest(spell, "speling"));
        }

        [Fact]
        public void GivesAtMostMaxSuggestions()
        {
            TXSpell spell = Debian.CreateEnglish();

            // With a cap of 2, "teh" gets exactly 2 suggestions, and with a cap of 1, "speling"
            // gets only "spelling".
            spell.CreateSuggestions("teh", 2);
            Assert.Equal(2, spell.Suggestions.Count);
            spell.CreateSuggestions("speling", 1, new CultureInfo("en-US"));
            Assert.Equal("spelling", Assert.Single(spell.Suggestions.Cast<Suggestion>()).Text);
        }

        [Fact]
        public void SuggestsWithACultureAfterACheckWhileTheTrieIsCompletedInTheBackground()
        {
            // Five fresh instances, each asked for suggestions right after a check, while the
            // background completion of the trie may be at any stage.
            for (int i = 0; i < 5; i++)
            {
                TXSpell spell = Debian.CreateEnglish();
                spell.Check("The quick brown fox jumpd over teh lazy dog");
                spell.CreateSuggestions("teh", new CultureInfo("en-US"));
                Assert.Contains("the", spell.Suggestions.Cast<Suggestion>().Select(s => s.Text).Take(3));
            }
        }

        [Fact]
        public void SuggestsUserDictionaryWordsAndEachWordOnce()
        {
            TXSpell spell = Debian.CreateEnglish();
            UserDictionary user = new UserDictionary();
            spell.Dictionaries.Add(user);
            user.AddWord("Obtezorix");
            user.AddWord("the");

            // The word found only in the user dictionary is the sole suggestion for "Obtezorx".
            // "the", which is in both dictionaries, is given once.
            Assert.Equal(new[] { "Obtezorix" }, Suggest(spell, "Obtezorx"));
            Assert.Single(Suggest(spell, "teh"), "the");
        }

        [Fact]
        public void ADictionaryWithSuggestionsDisabledAddsNothing()
        {
            TXSpell spell = Debian.CreateEnglish();
            // With the first dictionary's suggestions turned off, "teh" gets none.
            spell.Dictionaries[0].IsGetSuggestionsEnabled = false;

            Assert.Empty(Suggest(spell, "teh"));
        }

        [Fact]
        public void TrialModeGivesNoSuggestionsForZWords()
        {
            Assert.Empty(Suggest(Debian.CreateEnglish(), "zeebra"));
        }

        [Fact]
        public void RejectsANullWordWithTheResourceMessage()
        {
            ArgumentNullException e = Assert.Throws<ArgumentNullException>(() => Debian.CreateEnglish().CreateSuggestions(null));
            // The message holds the resource text, not just the parameter name.
            Assert.Contains("The parameter must not be null.", e.Message);
        }

        [Fact]
        public void UsesTheRepPairsOfTheAffFile()
        {
            TXSpell spell = Debian.CreateEnglish();

            Assert.Equal("physics", Suggest(spell, "fysics")[0]);
            // A replacement pair can yield a two-word suggestion, as "a lot" shows.
            Assert.Equal("a lot", Suggest(spell, "alot")[0]);
        }

        [Fact]
        public void KeepsTheCaseOfTheWordAndSplitsRunTogetherWords()
        {
            TXSpell spell = Debian.CreateEnglish();

            // Title case and all capitals carry over to the suggestion, and a run-together word
            // such as "infact" is split into two dictionary words.
            Assert.Equal("The", Suggest(spell, "Teh")[0]);
            Assert.Equal("RECEIVE", Suggest(spell, "RECIEVE")[0]);
            Assert.Contains("in fact", Suggest(spell, "infact"));
        }
    }
}
