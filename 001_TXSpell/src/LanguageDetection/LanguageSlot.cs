using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace LanguageDetection
{
    /// <summary>
    /// One recognition table of the engine. Slots 0..24 hold the word profiles of the words whose greatest
    /// character code falls in their range (DirectionScopeBuilder.TableLimits); slot 25 loads the bidi classes and
    /// slot 26 the frequent words of the LanguageRecognition folder.
    /// </summary>
    internal class LanguageSlot
    {
        /// <summary>
        /// Position of this slot in Data.Slots, and the column of ForwardFlags that StartLoading
        /// reads.
        /// </summary>
        private int index;
        private LanguageRecognizer engine;

        internal SlotStatus Status = new SlotStatus();

        internal LanguageSlot(int index, LanguageRecognizer engine)
        {
            this.index = index;
            this.engine = engine;

            // Table 0 gets its 12 empty length buckets at once, so the merged table always has
            // buckets. Tables 1..88 start with none, and AddProfile and the merge worker read that
            // as "no words for this language in this slot".
            for (int i = 0; i < this.Status.Tables.Length; i++)
            {
                this.Status.Tables[i] = new ProfileTable();
                this.Status.Tables[i].profiles = i == 0 ? CreateProfiles() : new Category[0][];
            }
        }

        /// <summary>
        /// Loads the bidi class of each character from BidiClasses.txt: lines "XXXX;class" or "XXXX..YYYY;class",
        /// characters not listed are left-to-right.
        /// </summary>
        internal void Load()
        {
            // One entry per UTF-16 code unit (0..FFFF). Unlisted code units keep the default value
            // of ElementKind.
            ElementKind[] directions = new ElementKind[65536];

            foreach (string line in File.ReadAllLines(Path.Combine(this.engine.Data.RecognitionDirectory, "BidiClasses.txt")))
            {
                if (line.Length == 0 || line[0] == '#')
                    continue;

                string[] parts = line.Split(';');
                // "0041..005A" splits into two parts. A single code gives one part, so first and
                // last are the same code.
                string[] range = parts[0].Split(new string[] { ".." }, System.StringSplitOptions.None);
                int first = int.Parse(range[0], NumberStyles.HexNumber);
                // Codes must not exceed FFFF, the last index of the array.
                int last = int.Parse(range[range.Length - 1], NumberStyles.HexNumber);

                for (int c = first; c <= last; c++)
                    directions[c] = (ElementKind)int.Parse(parts[1]);
            }

            // The table is published only after the whole file is read.
            this.engine.Data.Directions = directions;
        }

        /// <summary>
        /// Loads the frequent words of all languages (FrequentWords/&lt;culture&gt;.txt, one word a line) into one trie,
        /// and gives every slot the word-ending/word-beginning profiles of each language.
        /// </summary>
        internal void LoadMerged()
        {
            WordTrieNode root = new WordTrieNode();

            foreach (string file in Directory.GetFiles(Path.Combine(this.engine.Data.RecognitionDirectory, "FrequentWords"), "*.txt"))
            {
                // The file name must be a culture name CultureInfo knows, or GetCultureInfo throws
                // CultureNotFoundException.
                int lcid = CultureInfo.GetCultureInfo(Path.GetFileNameWithoutExtension(file)).LCID;
                // The id indexes Tables and ForwardFlags, so it must stay within the 89 tables of
                // SlotStatus.
                int id = lcid == 31770 ? 87 : lcid == 1154 ? 88 : lcid;

                foreach (string line in File.ReadAllLines(file))
                {
                    // Trie and profiles key on the trimmed lowercase form. A line whose first
                    // non-blank character is '#' is skipped.
                    string word = line.Trim().ToLowerInvariant();
                    if (word.Length == 0 || word[0] == '#')
                        continue;

                    AddWord(root, word, id);

                    // the slot depends on the greatest character code, so a capitalized word may fall in another slot
                    AddProfile(word, word, id);
                    // The capitalized form only picks the slot. The profile still stores the
                    // ending and beginning of the lowercase word.
                    AddProfile(char.ToUpperInvariant(word[0]) + word.Substring(1), word, id);
                }
            }

            // Replaces any earlier trie as a whole.
            this.engine.Data.Recognizer = root;
        }

        /// <summary>
        /// Merges the profiles of the enabled languages into the first table of this slot, in the background.
        /// </summary>
        internal void StartLoading()
        {
            // Marks the merge as started before the worker runs, which may finish inline.
            this.Status.IsSorted = true;

            // Counts the enabled languages that AddProfile flagged as having words in this slot.
            int languages = 0;
            foreach (int lcid in this.engine.Data.EnabledLcids)
            {
                if (this.engine.Data.ForwardFlags[lcid][this.index])
                    languages++;
            }

            // with the data of one language only, the merged table serves all languages
            this.Status.Tables[0].IsUniversal = languages <= 1;

            // Completes inline when no table needs merging. Otherwise the worker thread sets
            // completion when it is done.
            new ProfileMergeWorker(this.index, this.engine).BeginUpdate();
        }

        private static void AddWord(WordTrieNode root, string word, int id)
        {
            WordTrieNode node = root;
            foreach (char c in word)
            {
                // Children are unordered, so the search is linear.
                WordTrieNode child = System.Array.Find(node.Children, n => n.Key == c);
                if (child == null)
                {
                    child = new WordTrieNode(c);
                    node.Children = Append(node.Children, child);
                }
                node = child;
            }

            // The word is already listed for this language, for example from a duplicate line.
            // Scores are left unchanged.
            if (System.Array.Exists(node.Items, item => item.LanguageId == id))
                return;

            // Scores are recomputed after each new language. With three languages sharing a word,
            // each entry ends at 1/3.
            node.IsEnd = true;
            node.Items = Append(node.Items, new LanguageEntry(id, 0d));

            // a word shared by several languages counts less for each
            foreach (LanguageEntry item in node.Items)
                item.Score = 1d / node.Items.Length;
        }

        private void AddProfile(string form, string word, int id)
        {
            int maxCharCode = 0;
            foreach (char c in form)
                maxCharCode = c > maxCharCode ? c : maxCharCode;

            // The slot is the first limit at or above the greatest code, so TableLimits must be
            // ascending. A form above the last limit gets no slot and is dropped.
            int slot = System.Array.FindIndex(DirectionScopeBuilder.TableLimits, limit => maxCharCode <= limit);
            if (slot == -1)
                return;

            // A language table gets its buckets on its first word in this slot.
            ProfileTable table = this.engine.Data.Slots[slot].Status.Tables[id];
            if (table.profiles.Length == 0)
                table.profiles = CreateProfiles();

            // The bucket must be in 0..11, the range CreateProfiles allocates.
            int bucket = NorvoZo.Proofing.Supporters.GetLengthBucket(word.Length);
            string ending = NorvoZo.Proofing.Supporters.GetWordEnding(word);
            string beginning = NorvoZo.Proofing.Supporters.GetWordBeginning(word);

            Category category = System.Array.Find(table.profiles[bucket], cat => cat.Name == ending);
            if (category == null)
            {
                category = new Category();
                category.Name = ending;
                table.profiles[bucket] = Append(table.profiles[bucket], category);
            }

            // Each ending/beginning pair is stored once per language table, with this language as
            // its only entry.
            if (!System.Array.Exists(category.Groups, g => g.Name == beginning))
            {
                Group group = new Group();
                group.Name = beginning;
                group.Entries = new LanguageEntry[] { new LanguageEntry(id, 0d) };
                category.Groups = Append(category.Groups, group);
            }

            // Records that this language has words in this slot. StartLoading counts these flags.
            this.engine.Data.ForwardFlags[id][slot] = true;
        }

        internal static Category[][] CreateProfiles()
        {
            // 12 length buckets, the same count the merge worker allocates.
            Category[][] profiles = new Category[12][];
            for (int i = 0; i < profiles.Length; i++)
                profiles[i] = new Category[0];
            return profiles;
        }

        private static T[] Append<T>(T[] array, T item)
        {
            // Array.Resize copies into a new array, so callers must keep the returned array.
            System.Array.Resize(ref array, array.Length + 1);
            array[array.Length - 1] = item;
            return array;
        }
    }

    /// <summary>
    /// Loading state and tables of a slot: table 0 is the merge of the enabled languages, 1..88 those of each language.
    /// </summary>
    internal class SlotStatus
    {
        /// <summary>
        /// Gets or sets whether the merge was started.
        /// </summary>
        internal bool IsSorted;

        /// <summary>
        /// Index 0 is the merged table and 1..88 are indexed by language id. The constructor fills
        /// every entry.
        /// </summary>
        internal ProfileTable[] Tables = new ProfileTable[89];

        /// <summary>
        /// Gets or sets whether the merged table is complete (set by the merging thread).
        /// </summary>
        internal bool IsComplete
        {
            // Volatile, so a completion written by the merging thread is seen by reading threads.
            get { return Volatile.Read(ref this.Tables[0].isComplete); }
            set { Volatile.Write(ref this.Tables[0].isComplete, value); }
        }
    }
}
