using System;
using System.Collections.Generic;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Suggestion engine: builds the words near a misspelled word (letters swapped, doubled, missing, extra or wrong,
	/// the word split in two, the REP pairs of the .aff file), keeps those that the owner's spell checker accepts
	/// in the dictionary and rates them by how close they are.
	/// </summary>
	internal class SuggestionEngine
	{
		// distances, the smaller the closer
		private const int SWAPPED = 2, REPLACED = 2, DOUBLED = 2, NEIGHBOUR = 3, MISSING = 4, EXTRA = 4, WRONG = 4, SPLIT = 6, FIRST_LETTER = 1;

		/// <summary>
		/// This must be set before GetSuggestions is called; every TXSpell constructor assigns it.
		/// </summary>
		internal InputLanguageResolver letterTable;

		/// <summary>
		/// CollectSuggestions sets this for each dictionary before calling GetSuggestions.
		/// </summary>
		internal int languageIndex;

		private TXSpell m_txSpell;

		internal SuggestionEngine(TXSpell owner)
		{
			m_txSpell = owner;
		}

		/// <summary>Creates the suggestions for a word from one dictionary.</summary>
		internal SuggestionCollection GetSuggestions(string word, Dictionary dic)
		{
			Dictionary<string, int> candidates = new Dictionary<string, int>();
			// Letters of the word that are missing from the language's letter set are appended, so
			// those letters can also be substituted and inserted.
			string letters = letterTable.GetLetters(languageIndex);
			foreach (char c in word.ToLower())
			{
				if (char.IsLetter(c) && letters.IndexOf(c) < 0)
				{
					letters += c;
				}
			}
			// This is true only for words that have cased letters and where all of them are upper
			// case: "ABC" is true, "123" is false. Inserted letters then use upper case as well.
			bool allUpper = word.ToUpper() == word && word.ToLower() != word;

			for (int i = 0; i < word.Length; i++)
			{
				string before = word.Substring(0, i);
				// Equal neighbours are not swapped, since that would give back the word itself.
				if (i + 1 < word.Length && word[i] != word[i + 1])
				{
					AddCandidate(candidates, word, before + word[i + 1] + word[i] + word.Substring(i + 2), SWAPPED);
				}
				// Deleting one letter of a doubled pair ("lettter" to "letter") costs DOUBLED (2);
				// any other deletion costs EXTRA (4).
				AddCandidate(candidates, word, before + word.Substring(i + 1), (i > 0 && word[i - 1] == word[i]) ? DOUBLED : EXTRA);
				foreach (char l in letters)
				{
					// A replacement letter keeps the case of the letter it replaces.
					char c = (allUpper || char.IsUpper(word[i])) ? char.ToUpper(l) : l;
					if (c != word[i])
					{
						// A keyboard neighbour from the letter table costs 3 instead of 4.
						AddCandidate(candidates, word, before + c + word.Substring(i + 1), letterTable.IsNeighbour(languageIndex, c, word[i]) ? NEIGHBOUR : WRONG);
					}
				}
			}
			// i runs up to Length inclusive, so a letter can also be appended at the end.
			for (int i = 0; i <= word.Length; i++)
			{
				foreach (char l in letters)
				{
					char c = allUpper ? char.ToUpper(l) : l;
					// Inserting a letter next to the same letter costs DOUBLED (2) instead of
					// MISSING (4).
					bool doubled = (i > 0 && word[i - 1] == c) || (i < word.Length && word[i] == c);
					AddCandidate(candidates, word, word.Insert(i, c.ToString()), doubled ? DOUBLED : MISSING);
				}
			}
			AddReplacements(candidates, word, dic.m_cndConditions);

			SuggestionCollection suggestions = new SuggestionCollection();
			// Candidates are checked against this one dictionary only.
			List<Dictionary> dics = new List<Dictionary>();
			dics.Add(dic);
			foreach (KeyValuePair<string, int> candidate in candidates)
			{
				if (IsCorrect(candidate.Key, dics))
				{
					suggestions.AddUnique(new Suggestion(candidate.Key, candidate.Value));
				}
			}
			// Split candidates, for example "ofthe" to "of the" at SPLIT (6). Both halves must
			// pass, and a text that is already a candidate is skipped.
			for (int i = 1; i < word.Length; i++)
			{
				string text = word.Substring(0, i) + " " + word.Substring(i);
				if (!candidates.ContainsKey(text) && IsCorrect(word.Substring(0, i), dics) && IsCorrect(word.Substring(i), dics))
				{
					suggestions.AddUnique(new Suggestion(text, SPLIT));
				}
			}
			return suggestions;
		}

		/// <summary>Applies each REP pair of the .aff file wherever its key occurs ("^"/"$" anchor a key, "_" is a space).</summary>
		private void AddReplacements(Dictionary<string, int> candidates, string word, AffixConditions conditions)
		{
			string[] keys = conditions.m_rstrREPKeysToSearch;
			string[] replacements = conditions.m_rstrReplacementsToREPPairs;
			for (int i = 0; keys != null && replacements != null && i < keys.Length && i < replacements.Length; i++)
			{
				string key = keys[i].TrimStart('^').TrimEnd('$');
				string replacement = replacements[i].Replace('_', ' ');
				// Empty keys are skipped. Searching again from pos + 1 also finds overlapping
				// occurrences.
				for (int pos = word.IndexOf(key, StringComparison.Ordinal); key.Length > 0 && pos >= 0; pos = word.IndexOf(key, pos + 1, StringComparison.Ordinal))
				{
					// A key with "^" matches only at position 0 and a key with "$" matches only
					// where it ends the word; the markers are stripped before searching.
					if ((!keys[i].StartsWith("^") || pos == 0) && (!keys[i].EndsWith("$") || pos + key.Length == word.Length))
					{
						AddCandidate(candidates, word, word.Substring(0, pos) + replacement + word.Substring(pos + key.Length), REPLACED);
					}
				}
			}
		}

		private static void AddCandidate(Dictionary<string, int> candidates, string word, string text, int distance)
		{
			// An empty text and the word itself are never candidates.
			if (text.Length == 0 || text == word)
			{
				return;
			}
			// A candidate whose first letter differs from the word's first letter (case ignored)
			// costs one more. For example, swapping the first two letters costs 2 + 1 = 3.
			if (char.ToLower(text[0]) != char.ToLower(word[0]))
			{
				distance += FIRST_LETTER;
			}
			int known;
			// When the same text is reached in several ways, it keeps its smallest distance.
			if (!candidates.TryGetValue(text, out known) || distance < known)
			{
				candidates[text] = distance;
			}
		}

		/// <summary>Checks a candidate with the owner's spell checker (affix and compound rules, user dictionaries);
		/// a candidate with spaces (REP "_") must be correct in every part. The caller checks case-sensitively,
		/// so a capitalised or upper-case part is also right when its lower-case form is.</summary>
		private bool IsCorrect(string text, List<Dictionary> dics)
		{
			foreach (string part in text.Split(' '))
			{
				string lower = part.ToLower();
				// A part counts as capitalized when the first letter is upper and the rest lower
				// ("Word"), or when it is all upper ("WORD"). The lower-case form is then tried as
				// well.
				bool capitalized = part != lower && (part.Substring(1) == lower.Substring(1) || part == part.ToUpper());
				if (part.Length == 0 || !(IsWord(part, dics) || (capitalized && IsWord(lower, dics))))
				{
					return false;
				}
			}
			return true;
		}

		private bool IsWord(string text, List<Dictionary> dics)
		{
			IncorrectWord incorrectWord = new IncorrectWord();
			incorrectWord.m_strText = text;
			return m_txSpell.spellChecker.IsCorrect(incorrectWord, dics);
		}
	}
}
