using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace NorvoZo.Proofing.Tests
{
    public class SuggestionTests
    {
        private static TXSpell CreateEnglish()
        {
            TXSpell spell = new TXSpell();
            spell.DictionariesDirectoryPath = "/usr/share/hunspell";
            spell.HyphenationListsDirectoryPath = "/usr/share/hyphen";
            spell.SynonymListsDirectoryPath = "/usr/share/mythes";
            spell.Language = "en_US.dic";
            spell.Create();
            return spell;
        }

        private static string[] Suggest(TXSpell spell, string word)
        {
            spell.CreateSuggestions(word);
            return spell.Suggestions.Cast<Suggestion>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void SuggestsTheClosestDictionaryWordsBestFirst()
        {
            TXSpell spell = CreateEnglish();

            Assert.Contains("the", Suggest(spell, "teh").Take(3));
            Assert.Equal("receive", Suggest(spell, "recieve")[0]);
            Assert.Contains("spelling", Suggest(spell, "speling"));
        }

        [Fact]
        public void GivesAtMostMaxSuggestions()
        {
            TXSpell spell = CreateEnglish();

            spell.CreateSuggestions("teh", 2);
            Assert.Equal(2, spell.Suggestions.Count);
            spell.CreateSuggestions("speling", 1, new CultureInfo("en-US"));
            Assert.Equal("spelling", Assert.Single(spell.Suggestions.Cast<Suggestion>()).Text);
        }

        [Fact]
        public void SuggestsUserDictionaryWordsAndEachWordOnce()
        {
            TXSpell spell = CreateEnglish();
            UserDictionary user = new UserDictionary();
            spell.Dictionaries.Add(user);
            user.AddWord("Obtezorix");
            user.AddWord("the");

            Assert.Equal(new[] { "Obtezorix" }, Suggest(spell, "Obtezorx"));
            Assert.Single(Suggest(spell, "teh"), "the");
        }

        [Fact]
        public void ADictionaryWithSuggestionsDisabledAddsNothing()
        {
            TXSpell spell = CreateEnglish();
            spell.Dictionaries[0].IsGetSuggestionsEnabled = false;

            Assert.Empty(Suggest(spell, "teh"));
        }

        [Fact]
        public void TrialModeGivesNoSuggestionsForZWords()
        {
            Assert.Empty(Suggest(CreateEnglish(), "zeebra"));
        }

        [Fact]
        public void RejectsANullWordWithTheResourceMessage()
        {
            ArgumentNullException e = Assert.Throws<ArgumentNullException>(() => CreateEnglish().CreateSuggestions(null));
            Assert.Contains("The parameter must not be null.", e.Message);
        }

        [Fact]
        public void UsesTheRepPairsOfTheAffFile()
        {
            TXSpell spell = CreateEnglish();

            Assert.Equal("physics", Suggest(spell, "fysics")[0]);
            Assert.Equal("a lot", Suggest(spell, "alot")[0]);
        }

        [Fact]
        public void KeepsTheCaseOfTheWordAndSplitsRunTogetherWords()
        {
            TXSpell spell = CreateEnglish();

            Assert.Equal("The", Suggest(spell, "Teh")[0]);
            Assert.Equal("RECEIVE", Suggest(spell, "RECIEVE")[0]);
            Assert.Contains("in fact", Suggest(spell, "infact"));
        }
    }
}
