using System;
using System.Collections.Generic;
using LanguageDetection;

namespace NorvoZo.Proofing
{
    /// <summary>
    /// Numeric core of the language recognition and of the bidi resolution.
    /// </summary>
    internal static class Supporters
    {
        #region Bidi

        /// <summary>
        /// Returns the base direction of a paragraph: the direction of its first strong character (left-to-right if there is none).
        /// </summary>
        internal static ElementKind GetEmbeddingDirection(string text, ElementKind[] bidiTypes)
        {
            // bidiTypes is indexed by the UTF-16 code unit, so it needs one entry for every char
            // value.
            foreach (char c in text)
            {
                ElementKind type = bidiTypes[c];
                // Code0 counts as a strong left-to-right type and Code1/Code2 as strong
                // right-to-left types; all other kinds are passed over.
                if (type == ElementKind.Code0)
                    return ElementKind.Code0;
                if (type == ElementKind.Code1 || type == ElementKind.Code2)
                    return ElementKind.Code1;
            }

            return ElementKind.Code0;
        }

        /// <summary>
        /// Returns the next odd level for right-to-left kinds and the next even level for the others.
        /// </summary>
        internal static int GetNextGreaterLevel(int level, ElementKind type)
        {
            bool rightToLeft = type == ElementKind.Code1 || type == ElementKind.Code2 || type == ElementKind.Code12
                || type == ElementKind.Code20 || type == ElementKind.Code21;

            // Level 0 gives 1 for right-to-left and 2 for the others; level 1 gives 3 and 2. When
            // the result would pass 124, the level stays unchanged.
            int next = rightToLeft ? (level + 1) | 1 : (level + 2) & ~1;

            // the run collection holds 125 levels
            return next > 124 ? level : next;
        }

        #endregion

        #region Word lookups

        /// <summary>
        /// Returns the languages in whose frequent words the word is found.
        /// </summary>
        internal static LanguageEntry[] GetMostOftenWordsLanguage(WordSpan span, WordTrieNode frequentWords)
        {
            // Walks the trie one character per level. A missing child makes node null, which ends
            // the walk.
            WordTrieNode node = frequentWords;
            foreach (char c in span.Text)
            {
                if (node == null)
                    break;
                node = Array.Find(node.Children, child => child.Key == c);
            }

            // Only a node marked IsEnd matches, so a mere prefix of a frequent word yields no
            // languages.
            return node != null && node.IsEnd ? node.Items : new LanguageEntry[0];
        }

        /// <summary>
        /// Returns the languages that have a word of the same length with the same ending and beginning,
        /// each with the score 1 / number of languages found.
        /// </summary>
        internal static LanguageEntry[] GetLengthEndBeginLanguage(WordSpan span, List<Category[][]> tables)
        {
            string word = span.Text;
            // For example, "house" gives bucket 4, ending "e" and beginning "h".
            int bucket = GetLengthBucket(word.Length);
            string ending = GetWordEnding(word);
            string beginning = GetWordBeginning(word);

            List<int> languages = new List<int>();
            foreach (Category[][] table in tables)
            {
                // Profiles with fewer buckets, or no entry for this bucket, are skipped.
                if (table.Length <= bucket || table[bucket] == null)
                    continue;

                foreach (Category category in table[bucket])
                {
                    if (category.Name != ending)
                        continue;

                    foreach (Group group in category.Groups)
                    {
                        if (group.Name != beginning)
                            continue;

                        foreach (LanguageEntry entry in group.Entries)
                        {
                            // Each language is counted once, however many tables or groups list
                            // it.
                            if (!languages.Contains(entry.LanguageId))
                                languages.Add(entry.LanguageId);
                        }
                    }
                }
            }

            // Ids are sorted so the order is stable. Four languages found give each a score of
            // 0.25.
            languages.Sort();
            LanguageEntry[] result = new LanguageEntry[languages.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = new LanguageEntry(languages[i], 1d / languages.Count);

            return result;
        }

        /// <summary>
        /// Index of the profile bucket of a word: its length, the last bucket taking all longer words.
        /// </summary>
        internal static int GetLengthBucket(int length)
        {
            // Length 1 gives 0 and 12 or more gives 11. Length 0 gives -1, so the word must not be
            // empty.
            return Math.Min(length, 12) - 1;
        }

        /// <summary>
        /// Name of the category of a word in a profile: its last letter.
        /// </summary>
        internal static string GetWordEnding(string word)
        {
            // Needs at least one character.
            return word.Substring(word.Length - 1);
        }

        /// <summary>
        /// Name of the group of a word in a profile category: its first letter.
        /// </summary>
        internal static string GetWordBeginning(string word)
        {
            // Needs at least one character.
            return word.Substring(0, 1);
        }

        #endregion

        #region Decisions

        /// <summary>
        /// Returns the weight the best candidate must exceed to be taken: the more candidates, the lower.
        /// </summary>
        internal static double GetCurrentThreshold(int candidateCount)
        {
            // 1 candidate gives 0.25; 5 candidates give 0.125.
            return 1d / (candidateCount + 3);
        }

        /// <summary>
        /// Returns whether the best candidate has enough evidence and a clear lead over the second one.
        /// </summary>
        internal static bool IsValidFinalLanguageFound(List<LanguageEntry> candidates, double totalWeight)
        {
            // A total weight below 2 is too little evidence to decide.
            if (candidates.Count == 0 || totalWeight < 2)
                return false;

            if (candidates[0].Weight <= GetCurrentThreshold(candidates.Count))
                return false;

            // candidates[0] is taken as the best and [1] as the runner-up, so the list must be
            // ordered by weight, best first. A lead of 0.5 over 0.3 passes (0.2 > 0.125); 0.5 over
            // 0.4 fails.
            return candidates.Count == 1 || candidates[0].Weight - candidates[1].Weight > .125;
        }

        /// <summary>
        /// Returns for each script the candidate languages of a run of text with too little evidence of its own,
        /// taken from its own weights and from those of the text before and after it; null if there are none.
        /// </summary>
        internal static List<LanguageEntry>[] GetFinalLanguage(double[] pendingWeights, int[] pendingCounts,
            double[] lastWeights, int[] lastCounts, double[] stateWeights, int[] typeCounts, double total)
        {
            // There is one slot per language type, so Helper.GetLanguageType must return values
            // below 8. Slots with no candidates stay null.
            List<LanguageEntry>[] languages = new List<LanguageEntry>[8];
            bool found = false;

            // Language id 0 is never considered.
            for (int id = 1; id < pendingWeights.Length; id++)
            {
                int type = (int)Helper.GetLanguageType(id);
                // A type with no pending words gets no candidates.
                if (pendingCounts[type] == 0)
                    continue;

                // The run's own share of total, plus half the average weight from the text before
                // it and half from the state. For example, 0.4 own plus 0.6 over 2 last counts
                // (+0.15) gives 0.55.
                double weight = total > 0 ? pendingWeights[id] / total : 0;
                if (lastCounts[type] > 0)
                    weight += lastWeights[id] / lastCounts[type] / 2;
                if (typeCounts[type] > 0)
                    weight += stateWeights[id] / typeCounts[type] / 2;

                if (weight > 0)
                {
                    if (languages[type] == null)
                        languages[type] = new List<LanguageEntry>();

                    LanguageEntry entry = new LanguageEntry(id, weight);
                    entry.Weight = weight;
                    languages[type].Add(entry);
                    found = true;
                }
            }

            // Returns null rather than an array of empty slots when no type has a positive weight.
            if (!found)
                return null;

            foreach (List<LanguageEntry> list in languages)
            {
                if (list != null)
                    list.Sort(new LanguageEntryComparer());
            }

            return languages;
        }

        #endregion
    }
}
