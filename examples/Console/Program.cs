/*
 * Sets the dictionary, hyphenation and synonym directories and calls Create before any lookup,
 * then runs each feature on the same text in turn. Each result is read back from a spell property
 * right after the call that filled it.
 */
using System;
using System.Text.RegularExpressions;
using NorvoZo.Proofing;

// Checks the text given on the command line with Debian's en_US dictionary, hyphenation patterns
// and thesaurus, and prints the incorrect words, hyphenation points, synonyms and language scopes.
class Program
{
	static void Main(string[] args)
	{
		string text = string.Join(" ", args);
		TXSpell spell = new TXSpell();
		spell.DictionariesDirectoryPath = "/usr/share/hunspell";
		spell.HyphenationListsDirectoryPath = "/usr/share/hyphen";
		spell.SynonymListsDirectoryPath = "/usr/share/mythes";
		spell.Create();

		spell.Check(text);
		foreach (IncorrectWord word in spell.IncorrectWords)
		{
			// The suggestions land in spell.Suggestions, so they are copied out at once, before
			// the next word's call replaces them.
			spell.CreateSuggestions(word.Text, 5);
			string[] suggestions = new string[spell.Suggestions.Count];
			for (int i = 0; i < suggestions.Length; i++)
			{
				suggestions[i] = spell.Suggestions[i].Text;
			}
			Console.WriteLine("{0} at {1}: {2}", word.Text, word.Start, string.Join(", ", suggestions));
		}

		// "\w+" splits the text into runs of letters, digits and underscores, so punctuation never
		// reaches the hyphenation or synonym lookups.
		MatchCollection words = Regex.Matches(text, @"\w+");
		foreach (Match word in words)
		{
			Console.WriteLine("{0}: hyphenation points {1}", word.Value, string.Join(",", spell.GetHyphenationPoints(word.Value)));
		}

		// Synonyms are looked up for the first word only; this test skips a text with no words.
		if (words.Count > 0)
		{
			foreach (SynonymGroup group in spell.CreateSynonyms(words[0].Value))
			{
				Console.WriteLine("{0} {1}: {2}", words[0].Value, group.Meaning, string.Join(", ", group.Synonyms));
			}
		}

		spell.DetectLanguageScopes(text);
		foreach (LanguageScope scope in spell.LanguageScopes)
		{
			// Language is null where no language was detected, which prints as an empty field.
			Console.WriteLine("scope {0}+{1}: {2}", scope.Start, scope.Length, scope.Language);
		}
	}
}
