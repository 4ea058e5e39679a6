namespace NorvoZo.Proofing.Tests
{
    /// <summary>
    /// A TXSpell on Debian's en_US dictionary, hyphenation patterns and thesaurus.
    /// </summary>
    internal static class Debian
    {
        internal static TXSpell CreateEnglish()
        {
            TXSpell spell = new TXSpell();
            spell.DictionariesDirectoryPath = "/usr/share/hunspell";
            spell.HyphenationListsDirectoryPath = "/usr/share/hyphen";
            spell.SynonymListsDirectoryPath = "/usr/share/mythes";
            spell.Language = "en_US.dic";
            spell.Create();
            return spell;
        }
    }
}
