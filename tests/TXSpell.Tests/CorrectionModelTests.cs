/*
 * Tests drive SpellingCorrectionUIProvider through correction sessions and check the current word,
 * mode, suggestions, preview bounds and resulting text after each step. One session runs on a
 * plain string and one on an ObteZo control. Walk holds the sequence they share: replace the first
 * word, let the caller act on "tset", then delete the repeated "it". Current renders the word as
 * text@start in text positions. Other tests cover acting on every instance of a word, changes that
 * create a duplicate, checking an edited word and refusing an object that is no ObteZo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Xunit;
using Mode = NorvoZo.Proofing.TXSpell.SpellingCorrectionMode;

namespace NorvoZo.Proofing.Tests
{
    public class CorrectionModelTests
    {
        private const string Text = "Thiss is a tset. It it works.";

        // the word to correct as text@start; ObteZo positions count from 1, text positions from 0
        private static string Current(SpellingCorrectionUIProvider provider)
        {
            // A string session yields an IncorrectWord and an ObteZo session yields the control's
            // MisspelledWord; the value is null when no word is left.
            object word = provider.StateManaging.CurrentWordToCorrect;
            IncorrectWord incorrectWord = word as IncorrectWord;
            return word == null ? null : incorrectWord != null ? incorrectWord.Text + "@" + incorrectWord.Start
                : ((NorvoZo.MisspelledWord)word).Text + "@" + (((NorvoZo.MisspelledWord)word).Start - 1);
        }

        // the walk both sessions take; the ObteZo session stands in for the user dictionary with IgnoreAll
        private static void Walk(SpellingCorrectionUIProvider provider, Action actOnTset)
        {
            Assert.Equal(Mode.SuggestionsCreated, provider.StateManaging.Mode);
            Assert.Equal("Thiss@0", Current(provider));
            Assert.Contains("This", provider.SuggestionsHandling.Suggestions.Select(s => ((Suggestion)s).Text));
            // The bounds are start and length: "Thiss is a tset. ", with its trailing space, spans
            // 17 characters from 0.
            Assert.Equal(new[] { 0, 17 }, provider.PreviewHandling.PreviewSentenceBounds);

            provider.CorrectionHandling.Change("This");
            // Positions are in the changed text: "This is a " is 10 characters, so "tset" moves
            // from 11 to 10.
            Assert.Equal("tset@10", Current(provider));

            actOnTset();
            Assert.Equal(Mode.WordToCorrectIsDuplicate, provider.StateManaging.Mode);
            // The second "it" starts at 19, the length of "This is a tset. It ". Its sentence
            // starts at 16, and "It it works." is 12 characters long.
            Assert.Equal("it@19", Current(provider));
            Assert.Equal(new[] { 16, 12 }, provider.PreviewHandling.PreviewSentenceBounds);

            provider.CorrectionHandling.Delete();
            // Deleting the duplicate also drops a space, leaving "It works.", and nothing remains
            // to correct.
            Assert.Equal(Mode.CorrectionCompleted, provider.StateManaging.Mode);
        }

        [Fact]
        public void CorrectsAText()
        {
            TXSpell spell = Debian.CreateEnglish();
            UserDictionary userDictionary = new UserDictionary();
            // AddToDictionary writes into this user dictionary, as the later ToArray check shows.
            spell.Dictionaries.Add(userDictionary);
            SpellingCorrectionUIProvider provider = spell.SpellingCorrectionUIProvider;
            List<string> changes = new List<string>();
            // Each event is recorded with its type, the word and the whole text after the change.
            spell.m_hdlIncorrectWordChanging += (sender, e) => changes.Add(e.Type + " " + e.IncorrectWord.Text + ": " + e.CorrectedText);

            provider.StateManaging.SetCurrent(Text);
            Walk(provider, () => provider.CorrectionHandling.AddToDictionary());

            Assert.Equal(new[] { "tset" }, userDictionary.ToArray());
            Assert.Equal("This is a tset. It works.", provider.StateManaging.CurrentText);
            // Adding "tset" to the dictionary is reported as an Ignore change.
            Assert.Equal(new[] {
                "Replace Thiss: This is a tset. It it works.",
                "Ignore tset: This is a tset. It it works.",
                "Delete it: This is a tset. It works." }, changes);
        }

        [Fact]
        public void CorrectsAnObteZo()
        {
            TXSpell spell = Debian.CreateEnglish();
            SpellingCorrectionUIProvider provider = spell.SpellingCorrectionUIProvider;
            List<string> changes = new List<string>();
            spell.m_hdlMisspelledWordChanging += (sender, e) => changes.Add(e.Type + " " + ((NorvoZo.MisspelledWord)e.MisspelledWord).Text);
            NorvoZo.ObteZo obteZo = new NorvoZo.ObteZo();
            obteZo.SpellChecker = spell;
            obteZo.Text = Text;

            provider.StateManaging.SetCurrent(obteZo);
            // the deletion makes the control check its text again: the ignored "tset" must stay ignored
            Walk(provider, () => provider.CorrectionHandling.IgnoreAll());

            // The control's text carries the same edits as the string session.
            Assert.Equal("This is a tset. It works.", obteZo.Text);
            Assert.Equal(new[] { "Replace Thiss", "Ignore tset", "Delete it" }, changes);
        }

        [Fact]
        public void RejectsAnObjectThatIsNoObteZo()
        {
            TXSpell spell = new TXSpell();

            // A plain object is refused with the ERR_WRONG_OBTEZO_TYPE message, even on a TXSpell
            // whose Create was never called.
            ArgumentException e = Assert.Throws<ArgumentException>(() => spell.SpellingCorrectionUIProvider.StateManaging.SetCurrent(new object()));
            Assert.Equal(new ResourceManager(typeof(TXSpell)).GetString("ERR_WRONG_OBTEZO_TYPE"), e.Message);
        }

        [Fact]
        public void ActsOnEveryInstanceOfAWord()
        {
            TXSpell spell = Debian.CreateEnglish();
            spell.Dictionaries.Add(new UserDictionary());
            SpellingCorrectionUIProvider provider = spell.SpellingCorrectionUIProvider;
            List<int> ignored = new List<int>();
            spell.m_hdlIncorrectWordChanging += (sender, e) => ignored.Add(e.IncorrectWord.Start);

            // a word added to the dictionary is correct everywhere
            provider.StateManaging.SetCurrent("A tset is a tset.");
            // One addition covers both "tset"s, so the session completes at once.
            provider.CorrectionHandling.AddToDictionary();
            Assert.Equal(Mode.CorrectionCompleted, provider.StateManaging.Mode);

            // each instance ignored is handed to the event
            ignored.Clear();
            provider.StateManaging.SetCurrent("A qwx is a qwx.");
            provider.CorrectionHandling.IgnoreAll();
            // Both instances reach the event, with starts 2 and 11 in "A qwx is a qwx.".
            Assert.Equal(new[] { 2, 11 }, ignored);
            Assert.Equal(Mode.CorrectionCompleted, provider.StateManaging.Mode);
        }

        [Fact]
        public void TurnsAWordThatAChangeRepeatsIntoADuplicate()
        {
            SpellingCorrectionUIProvider provider = Debian.CreateEnglish().SpellingCorrectionUIProvider;

            provider.StateManaging.SetCurrent("I saw the teh cat.");
            // Replacing "teh" with "the" gives "the the", and the second "the", at 10, becomes the
            // duplicate to correct.
            provider.CorrectionHandling.Change("the");
            Assert.Equal(Mode.WordToCorrectIsDuplicate, provider.StateManaging.Mode);
            Assert.Equal("the@10", Current(provider));

            provider.StateManaging.SetCurrent("I saw teh the cat.");
            provider.CorrectionHandling.Change("the");
            Assert.Equal(Mode.WordToCorrectIsDuplicate, provider.StateManaging.Mode);
            Assert.Equal("the@10", Current(provider));

            provider.CorrectionHandling.Delete();
            Assert.Equal("I saw the cat.", provider.StateManaging.CurrentText);
        }

        [Fact]
        public void ChecksAnEditedWord()
        {
            SpellingCorrectionUIProvider provider = Debian.CreateEnglish().SpellingCorrectionUIProvider;
            string message;

            provider.StateManaging.SetCurrent("Thiss works.");
            // CheckCorrectedWord returns true with an empty message for a known word, and false
            // with the MSG_USE_EDITED_WORD message for an unknown one.
            Assert.True(provider.CorrectionHandling.CheckCorrectedWord("This", out message));
            Assert.Equal("", message);
            Assert.False(provider.CorrectionHandling.CheckCorrectedWord("Thsi", out message));
            Assert.Equal(new ResourceManager(typeof(TXSpell)).GetString("MSG_USE_EDITED_WORD"), message);

            provider.StateManaging.SetCurrent("This works.");
            // A text with no errors puts the session in NoWordsToCorrectFound at once.
            Assert.Equal(Mode.NoWordsToCorrectFound, provider.StateManaging.Mode);
        }
    }
}
