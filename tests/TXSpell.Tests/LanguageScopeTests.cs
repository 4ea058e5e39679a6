/*
 * Runs language detection over mixed-language strings and compares each detected scope, flattened
 * to "start,length,language", with the expected split. A bracketed or right-to-left run gets its
 * own scope, and limiting the detectable languages folds other text into them. A null text and an
 * unsupported detectable language must fail with resource messages.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using Xunit;

namespace NorvoZo.Proofing.Tests
{
    public class LanguageScopeTests
    {
        /// <summary>
        /// Detection fills LanguageScopes on the instance, so each call replaces the earlier
        /// result. A scope with no language prints "-" in place of its name.
        /// </summary>
        private static string[] Detect(TXSpell spell, string text)
        {
            spell.DetectLanguageScopes(text);
            return spell.LanguageScopes.Cast<LanguageScope>()
                .Select(s => s.Start + "," + s.Length + "," + (s.Language == null ? "-" : s.Language.Name))
                .ToArray();
        }

        [Fact]
        public void DetectsOneScopePerLanguageAtTheTextOffsets()
        {
            TXSpell spell = new TXSpell();

            // The English scope takes the sentence and its trailing space: "This is an English
            // sentence. " is 29 characters, so German starts at 29 and runs the remaining 44
            // characters to the end at 73.
            Assert.Equal(new[] { "0,29,en", "29,44,de" },
                Detect(spell, "This is an English sentence. Das ist ein deutscher Satz, und er ist kurz."));
            Assert.Equal(new[] { "0,73,en" },
                Detect(spell, "The weather is nice today and we are going to the park with our children."));
            // a pop directional isolate with no isolate open stays on the paragraph level
            Assert.Equal(new[] { "0,30,en", "30,44,de" },
                Detect(spell, "This is an English sentence.\u2069 Das ist ein deutscher Satz, und er ist kurz."));
        }

        [Fact]
        public void GivesTheRightToLeftRunItsOwnScope()
        {
            TXSpell spell = new TXSpell();

            Assert.Equal(new[] { "0,29,en", "29,40,ar" },
                Detect(spell, "This is an English sentence. هذا هو النص العربي في هذه الجملة الطويلة"));
            // Here the Arabic scope ends after its full stop and the following space, at 42, where
            // English starts.
            Assert.Equal(new[] { "0,42,ar", "42,27,en" },
                Detect(spell, "هذا هو النص العربي في هذه الجملة الطويلة. This is an English sentence"));
            // a right-to-left override takes its brackets into the right-to-left run
            Assert.Equal(new[] { "0,17,en", "17,34,ar", "51,29,en" },
                Detect(spell, "This is English \u202E(هذا هو النص العربي في هذه الجملة)\u202C and more English text here."));
        }

        [Fact]
        public void GivesABracketedBlockItsOwnScope()
        {
            Assert.Equal(new[] { "0,17,de", "17,36,en", "53,20,de" },
                Detect(new TXSpell(), "Das ist ein Test (with an English remark in brackets) und es geht weiter."));
            // the direction of the inner pair passes to the outer one
            Assert.Equal(new[] { "0,16,en", "16,32,ar", "48,51,en" },
                Detect(new TXSpell(), "This is English هذا هو النص العربي في هذه الجملة ((with English words)) and more English text here."));
        }

        [Fact]
        public void DetectsOnlyTheDetectableLanguages()
        {
            TXSpell spell = new TXSpell();
            // With only English and German detectable, the French sentence cannot form a scope of
            // its own and joins the English one, giving a single scope over all 94 characters.
            spell.DetectableLanguageScopes = new[] { new CultureInfo("en"), new CultureInfo("de") };

            Assert.Equal(new[] { "0,94,en" },
                Detect(spell, "Il fait beau aujourd'hui et nous allons au parc avec les enfants. This is an English sentence."));
        }

        [Fact]
        public void RejectsANullTextAndAnUnsupportedLanguage()
        {
            ResourceManager resources = new ResourceManager(typeof(TXSpell));
            TXSpell spell = new TXSpell();

            ArgumentNullException nullText = Assert.Throws<ArgumentNullException>(() => spell.DetectLanguageScopes(null));
            // The null-text exception carries the resource text in ParamName, not in the message.
            Assert.Equal(resources.GetString("ERR_PARAMETER_IS_NULL"), nullText.ParamName);

            CultureInfo japanese = new CultureInfo("ja-JP");
            ArgumentException unsupported = Assert.Throws<ArgumentException>(() => spell.DetectableLanguageScopes = new[] { japanese });
            Assert.Equal(japanese.NativeName + resources.GetString("ERR_NOT_SUPPORTED_LANGUAGE"), unsupported.Message);
        }
    }
}
