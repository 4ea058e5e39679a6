using System;
using System.IO;

namespace NorvoZo.Proofing.Tests
{
    /// <summary>
    /// A TXSpell or TXSpellChecker on Debian's en_US dictionary, hyphenation patterns and thesaurus, and folders
    /// that hold only the files a test names, whatever else is installed.
    /// </summary>
    internal static class Debian
    {
        /// <summary>
        /// The Debian en_US dictionary, hyphenation patterns and thesaurus must be installed at
        /// these paths. Otherwise every test built on them fails.
        /// </summary>
        internal static TXSpell CreateEnglish()
        {
            TXSpell spell = new TXSpell();
            spell.DictionariesDirectoryPath = "/usr/share/hunspell";
            spell.HyphenationListsDirectoryPath = "/usr/share/hyphen";
            spell.SynonymListsDirectoryPath = "/usr/share/mythes";
            // Language names a dictionary file, not a culture.
            spell.Language = "en_US.dic";
            // Create comes last, once the folders and the language are set.
            spell.Create();
            return spell;
        }

        internal static TXSpellChecker CreateEnglishChecker()
        {
            TXSpellChecker checker = new TXSpellChecker();
            checker.DictionariesDirectoryPath = "/usr/share/hunspell";
            checker.HyphenationListsDirectoryPath = "/usr/share/hyphen";
            checker.SynonymListsDirectoryPath = "/usr/share/mythes";
            checker.Language = "en_US.dic";
            checker.Create();
            return checker;
        }

        // a new temporary folder with copies of the files
        internal static string NewDirectory(params string[] files)
        {
            // A GUID per call keeps folders apart across tests and runs. The folders are never
            // deleted.
            string directory = Path.Combine(Path.GetTempPath(), "txspell-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            foreach (string file in files)
            {
                // Files keep their names, so passing two files with the same name makes File.Copy
                // throw on the second.
                File.Copy(file, Path.Combine(directory, Path.GetFileName(file)));
            }
            return directory;
        }
    }
}
