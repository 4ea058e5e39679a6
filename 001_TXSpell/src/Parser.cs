/*
 * Builds in-memory spell-checking structures from Hunspell-style affix and word-list data.
 * CreateConditions reads the affix lines into the dictionary's conditions object: flag mode, AF
 * aliases, prefix and suffix rules, compound flags, break characters, and REP and ICONV pairs,
 * with numeric flags rewritten into two-character codes. PrepareWordAdding then resets the trees,
 * builds the alphabet regexes, expands suffix-on-suffix rules, fills the prefix and suffix tries
 * through AddAffix, and returns the word-list lines. CreateWordTree passes each line through
 * AddOpenOfficeDictionaryWord and AddWordToRoot into a lowercase character trie; when line numbers
 * are given, a parallel index trie records runs of line numbers down to the load depth. Static
 * fields hold the NUM key counters, the flag lookup tables and the beginCondition scratch string
 * used by the condition-merging helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace NorvoZo.Proofing
{
    using LanguageDetection;

    /// <summary>
    /// This static class contains all methods to parse the OpenOffice dictionaries.
    /// </summary>
    static class Parser
    {
        #region Properties

        /// <summary>
        /// Regex to check for whitespace at the beginning of a word
        /// </summary>
        private static Regex m_regNoWhitespaceAtBeginning = new Regex("^\\S+");

        #endregion
        #region Global
        /// <summary>
        /// Creates the whole word tree
        /// </summary>
        /// <param name="p_oodDictionary">The OpenOfficeDictionary-object to add the words to</param>
        /// <param name="p_rstrDictionariesLines">All the lines of the dictionaries</param>
        /// <param name="p_bCreateCompleteWordTree">Whether to create the complete word trees</param>
        internal static void CreateWordTree(OpenOfficeDictionary p_oodDictionary, string[] p_rstrDictionariesLines,
            bool p_bCreateCompleteWordTree)
        {
            // Add all words to our tree
            for (int i = 0; i < p_rstrDictionariesLines.Length; i++)
            {
                // -1 tells AddWordToRoot not to build the index trie, so every word is inserted to
                // its full length. Otherwise the array position i is passed as the line number,
                // and the word is stored only down to m_iLoadDepth, with i recorded in that
                // depth's line table.
                int iLineNumber = p_bCreateCompleteWordTree ? -1 : i;
                string strWordEntry = p_rstrDictionariesLines[i];
                // Lines are passed exactly as read. Empty lines are dropped inside
                // AddOpenOfficeDictionaryWord, and lines that begin with whitespace are dropped in
                // AddWordToRoot.
                AddOpenOfficeDictionaryWord(p_oodDictionary, strWordEntry, iLineNumber, p_bCreateCompleteWordTree);
            }
        }

        /// <summary>
        /// Adds a line of the dictionary to the word tree
        /// </summary>
        /// <param name="p_dicDictionary">Target-dictionary</param>
        /// <param name="strWordBase">Word to be added</param>
        /// <param name="iLineNumber">Line number of the word in the dictionary</param>
        /// <param name="p_bCreateCompleteWordTree">Whether to create the complete word tree</param>
        internal static void AddOpenOfficeDictionaryWord(Dictionary p_dicDictionary, string strWordBase,
            int iLineNumber, bool p_bCreateCompleteWordTree)
        {
            // An empty line adds nothing. Any non-empty line is routed to exactly one of six
            // AddWordToRoot calls, chosen by the AF, forced-UTF-8 and NUM settings that
            // CreateConditions left on the conditions object.
            if (strWordBase.Length > 0)
            {
                // With AF aliases, the text after the slash is a numeric alias index. AF2Affix
                // resolves it to the real flag string before any other conversion is applied.
                if (p_dicDictionary.m_cndConditions.m_bUseFlagAF)
                {
                    if (p_dicDictionary.m_cndConditions.m_bForcedUTF8)
                    {
                        // In forced-UTF-8 mode the line goes through the same ReplaceBadCharacter
                        // substitution that CreateConditions applies to the affix lines, so flag
                        // characters in the word list and in the rules stay equal.
                        AddWordToRoot(p_dicDictionary,
                            ReplaceBadCharacter(AF2Affix(p_dicDictionary.m_cndConditions, strWordBase),
                            p_dicDictionary.m_cndConditions.m_bIsSlovakian), true, iLineNumber,
                            p_bCreateCompleteWordTree, null);
                    }
                    else if (p_dicDictionary.m_cndConditions.m_eFlagMode != FlagMode.Num)
                    {
                        // Char and Long flag modes need no further conversion once the alias has
                        // been resolved.
                        AddWordToRoot(p_dicDictionary, AF2Affix(p_dicDictionary.m_cndConditions,
                            strWordBase), true, iLineNumber, p_bCreateCompleteWordTree, null);
                    }
                    else
                    {
                        // In Num mode the alias result still holds numeric flags, so NUM2LONG maps
                        // each of them to the two-character code assigned while the affix file was
                        // parsed.
                        AddWordToRoot(p_dicDictionary, NUM2LONG(p_dicDictionary.m_cndConditions, AF2Affix(
                            p_dicDictionary.m_cndConditions, strWordBase)), true, iLineNumber, p_bCreateCompleteWordTree, null);
                    }
                }
                else
                {
                    // Without AF aliases, the same three-way choice applies directly to the raw
                    // line.
                    if (p_dicDictionary.m_cndConditions.m_bForcedUTF8)
                    {
                        AddWordToRoot(p_dicDictionary, ReplaceBadCharacter(strWordBase,
                            p_dicDictionary.m_cndConditions.m_bIsSlovakian), true, iLineNumber,
                            p_bCreateCompleteWordTree, null);
                    }
                    else if (p_dicDictionary.m_cndConditions.m_eFlagMode != FlagMode.Num)
                    {
                        AddWordToRoot(p_dicDictionary, strWordBase, true, iLineNumber, p_bCreateCompleteWordTree, null);
                    }
                    else
                    {
                        // Example: if NumToDefault first saw flag 12 and then flag 7, those became
                        // "00" and "10", so "word/12,7" is added as "word/0010".
                        AddWordToRoot(p_dicDictionary, NUM2LONG(p_dicDictionary.m_cndConditions, strWordBase),
                            true, iLineNumber, p_bCreateCompleteWordTree, null);
                    }
                }
            }
        }

        /// <summary>
        /// Preapres the trees to be filled with words
        /// </summary>
        /// <param name="p_oodDictionary">The OpenOfficeDictionary</param>
        internal static string[] PrepareWordAdding(OpenOfficeDictionary p_oodDictionary)
        {
            // Fresh roots replace any trees from an earlier load. The word root gets an empty
            // child array at once because AddNewChildNode reads its Length before appending.
            p_oodDictionary.m_wcnWordTreeRoot = new TrieTerminal();
            p_oodDictionary.m_wcnWordTreeRoot.m_rndChildren = new TrieTerminal[0];
            // The affix roots get their empty child arrays inside CreatePrefixTree and
            // CreateSuffixTree.
            p_oodDictionary.m_acnPFXTreeRoot = new TrieBranch();
            p_oodDictionary.m_acnSFXTreeRoot = new TrieBranch();
            #region Create Conditionregex
            // Create regex out of the conditions alphabet
            p_oodDictionary.m_cndConditions.m_regConditionsRegex = Helper.CreateRegex(p_oodDictionary.m_cndConditions);
            // Prepare the regex to find all words including their special characters, such as 'äáā·
            p_oodDictionary.m_cndConditions.m_regAlphabetRegex = new Regex(@"[\w" +
                Helper.HandleMetacharacters(p_oodDictionary.m_cndConditions.m_strAlphabetSpecialCharacters) + "]+");
            #endregion
            #region Handle Suffix-on-Suffix
            // Handle suffix-on-suffix
            HandleSuffixOnSuffix(p_oodDictionary.m_cndConditions);
            #endregion
            #region Create prefix tree
            // Both tries must be filled after the suffix-on-suffix expansion. The generated rules
            // have to be in the lists before CreateSuffixTree reads them, and AddAffix rewrites
            // each rule's append slot, removing the "/flags" part that the expansion needs to
            // read.
            CreatePrefixTree(p_oodDictionary);
            CreateSuffixTree(p_oodDictionary);
            #endregion
            string[] strDictionariesLines;
            // Preloaded lines in m_rstrDicLines take precedence. Otherwise the word list is read
            // from m_strDictPath with the dictionary's encoding.
            if (p_oodDictionary.m_rstrDicLines == null)
                p_oodDictionary.m_rstrDictionaryLines = strDictionariesLines = File.ReadAllLines(p_oodDictionary.
                    m_strDictPath, p_oodDictionary.m_encEncoding);
            else
                p_oodDictionary.m_rstrDictionaryLines = strDictionariesLines = p_oodDictionary.m_rstrDicLines;
            // The returned array is the same instance that is stored in m_rstrDictionaryLines, and
            // it is the one CreateWordTree then walks.
            return strDictionariesLines;
        }

        /// <summary>
        /// Clears the prefix-, suffix- and wordtree of the user dictionary
        /// </summary>
        /// <param name="p_udDictionary">The user dictionary</param>
        internal static void ClearUserDictionaryTrees(Dictionary p_udDictionary)
        {
            // The root objects are kept and only their child arrays are emptied, so all three
            // roots must already exist. Conditions and other dictionary state are left untouched.
            p_udDictionary.m_acnPFXTreeRoot.m_rndChildren = new TrieBranch[0];
            p_udDictionary.m_acnSFXTreeRoot.m_rndChildren = new TrieBranch[0];
            p_udDictionary.m_wcnWordTreeRoot.m_rndChildren = new TrieTerminal[0];
        }

        /// <summary>
        /// Adds a word to the wordtree.
        /// </summary>
        /// <param name="p_dicDictionary">The Dictionary the word shall be added to</param>
        /// <param name="p_strWordToAdd">The word to add</param>
        /// <param name="p_bIsOpenOfficeDictionary">Whether the word is from the OpenOffice dictionary</param>
        /// <param name="p_iLineNumber">The line number of the word in the OpenOffice dictionary</param>
        /// <param name="p_bCreateOnAdd">Create all occurring nodes on add except level depth nodes</param>
        /// <param name="p_riCompoundIndices">Compoundindices if created by compound creation</param>
        internal static void AddWordToRoot(Dictionary p_dicDictionary, string p_strWordToAdd, bool p_bIsOpenOfficeDictionary,
            int p_iLineNumber, bool p_bCreateOnAdd, int[] p_riCompoundIndices)
        {
            // Handle empty first character line for Hunspell's 1.2 compound-words creation method
            p_strWordToAdd = m_regNoWhitespaceAtBeginning.Match(p_strWordToAdd).Value;

            // For empty word entries (with conditions) in the User dictionary
            int iIndexOfSlash = p_strWordToAdd.LastIndexOf('/');
            // After the leading-token match, "word/AB 123" has become "word/AB", while a line
            // beginning with whitespace has become "" and is dropped by the empty-word check
            // below.
            string[] rstrAdditionalConditions;
            // A backslash just before the last slash marks that slash as part of the word. For
            // example, "1\/2" becomes the word "1/2" with no conditions, because all backslashes
            // are removed and nothing is split.
            if (iIndexOfSlash >= 1 && p_strWordToAdd[(iIndexOfSlash - 1)] == '\\')
            {
                rstrAdditionalConditions = new[] { p_strWordToAdd.Replace("\\", "") };
            }
            else
            {
                // Part 0 is the word and part 1 is its flag string. With more than one slash there
                // are more than two parts, and the flag string is then ignored.
                rstrAdditionalConditions = p_strWordToAdd.Split('/');
            }
            string strWordToAdd;
            // A line such as "/AB", whose word part is empty, adds nothing.
            if ((strWordToAdd = rstrAdditionalConditions[0]) != "")
            {
                // Without create-on-add and without a line number, a word whose length equals
                // m_iLoadDepth is skipped entirely.
                if ((p_bCreateOnAdd == false && p_iLineNumber == -1) && strWordToAdd.Length == p_dicDictionary.m_iLoadDepth)
                {
                    return;
                }
                char cFirstChar = strWordToAdd[0];
                // The case mask holds one entry per character of the original word. Trie keys are
                // lowercased, so the mask is the only place the original capitalisation survives.
                var rbMatchedCases = new bool[strWordToAdd.Length];
                rbMatchedCases[0] = char.IsUpper(cFirstChar);
                // Conditions are kept only for OpenOffice dictionary words that have exactly one
                // slash. In every other case the pair gets an empty string.
                var strConditions = (((rstrAdditionalConditions.Length == 2) & p_bIsOpenOfficeDictionary)
                                         ? rstrAdditionalConditions[1]
                                         : "");
                int iIndex;
                TrieTerminal wcnFirstnode;
                TrieRoot wcinFirstnode = null;
                // iIndex receives the child's position in the root's array. The same position
                // addresses the mirrored node in the index trie, so both child arrays must always
                // grow in step.
                if ((wcnFirstnode =
                     (TrieTerminal)
                     Helper.GetChildNode(p_dicDictionary.m_wcnWordTreeRoot, cFirstChar, out iIndex)) == null)
                {
                    // A first-level node always has length 1 and a lowercase key, whatever the
                    // case of the first character.
                    wcnFirstnode = new TrieTerminal
                        {
                            m_cKey = char.ToLower(cFirstChar),
                            m_iLength = 1,
                            m_ndParent = p_dicDictionary.m_wcnWordTreeRoot
                        };
                    // The new child goes to the end of the array, so its index equals the old
                    // Length.
                    iIndex = p_dicDictionary.m_wcnWordTreeRoot.m_rndChildren.Length;
                    AddNewChildNode(p_dicDictionary.m_wcnWordTreeRoot, wcnFirstnode);
                    // The index trie is only built when a line number is given. The cast requires
                    // the dictionary to be an OpenOfficeDictionary in that case, otherwise it
                    // throws InvalidCastException.
                    if (p_iLineNumber != -1)
                    {
                        wcinFirstnode = new TrieRoot
                            {
                                m_cKey = char.ToLower(cFirstChar),
                                m_iLength = 1
                            };
                        // The index node is appended at the same position as the word node just
                        // added, which keeps both arrays aligned.
                        AddNewChildNode(((OpenOfficeDictionary)p_dicDictionary).m_wcnWordIndices, wcinFirstnode);
                    }
                }
                else if (p_iLineNumber != -1)
                {
                    // The first-level node already exists, so its mirror is taken from the same
                    // position in the index trie.
                    wcinFirstnode = (TrieRoot)((OpenOfficeDictionary)p_dicDictionary).m_wcnWordIndices.m_rndChildren[iIndex];
                }
                // The recursion starts with the second character at length 2. The parent is null,
                // which tells HandleChildNode that a replacement node belongs in the root's array.
                HandleChildNode(p_dicDictionary, strWordToAdd, strWordToAdd.Substring(1), strConditions,
                                wcnFirstnode, null, (wcnFirstnode.m_iLength + 1), iIndex, rbMatchedCases, wcinFirstnode,
                                p_iLineNumber, p_riCompoundIndices);
            }
        }

        /// <summary>
        /// Adds another TrieTerminal in the parent's childnode array or handles the node
        /// if nothing outstanding (then it adds the condition pair)
        /// </summary>
        /// <param name="p_iLineNumber">The line number of the word in the OpenOffice dictionary</param>
        private static void HandleChildNode(Dictionary p_dicDictionary, string strOriginalWord, string strOutstandingCharacters, string p_strConditions,
            TrieTerminal p_wcnChildNodeToHandle, TrieTerminal p_wcnParentNode, int iLength, int iIndex, bool[] p_rbMatchedCases,
            TrieRoot p_wcnChildNodeIndicesToHandle, int p_iLineNumber, int[] p_riCompoundIndices)
        {
            // Each call consumes one character and recurses until nothing is left, or until the
            // load depth stops the descent.
            if (strOutstandingCharacters.Length > 0)
            {
                TrieTerminal wcnFirstnode;
                TrieRoot wcinFirstnode = null;
                // With no index trie, the whole word is always inserted. With one, the descent
                // continues only while the current node is shallower than m_iLoadDepth. Characters
                // beyond that depth are not stored; only the line number is recorded at the
                // load-depth node below.
                if (p_wcnChildNodeIndicesToHandle == null || (p_wcnChildNodeIndicesToHandle != null &&
                    p_wcnChildNodeToHandle.m_iLength < p_dicDictionary.m_iLoadDepth))
                {
                    // Child arrays are created on first use. The index node gets its array at the
                    // same moment, keeping the two tries in step.
                    if (p_wcnChildNodeToHandle.m_rndChildren == null)
                    {
                        p_wcnChildNodeToHandle.m_rndChildren = new TrieTerminal[0];
                        if (p_wcnChildNodeIndicesToHandle != null) p_wcnChildNodeIndicesToHandle.m_rndChildren = new TrieTerminal[0];
                    }
                    char cChildChar = strOutstandingCharacters[0];
                    // At length iLength the character sits at index iLength - 1. For the second
                    // character, length is 2 and the mask index is 1.
                    p_rbMatchedCases[(iLength - 1)] = char.IsUpper(cChildChar);
                    strOutstandingCharacters = strOutstandingCharacters.Substring(1);
                    int iWCNIndex;
                    if ((wcnFirstnode = (TrieTerminal)Helper.GetChildNode(p_wcnChildNodeToHandle, cChildChar, out iWCNIndex)) == null)
                    {
                        // The node for the last character becomes a TrieValueNode so it can carry
                        // conditions. Inner characters get plain TrieTerminal nodes. An existing
                        // plain node at a word's end is swapped out further down.
                        wcnFirstnode = strOutstandingCharacters.Length != 0
                                            ? new TrieTerminal()
                                            : new TrieValueNode();
                        wcnFirstnode.m_cKey = char.ToLower(cChildChar);
                        wcnFirstnode.m_ndParent = p_wcnChildNodeToHandle;
                        wcnFirstnode.m_iLength = iLength;
                        // A '.' character marks its parent node as a word, in addition to being
                        // stored as a child.
                        if (cChildChar == '.')
                        {
                            p_wcnChildNodeToHandle.IsWord = true;
                        }
                        iWCNIndex = p_wcnChildNodeToHandle.m_rndChildren.Length;
                        AddNewChildNode((Node)p_wcnChildNodeToHandle, wcnFirstnode);
                        if (p_wcnChildNodeIndicesToHandle != null)
                        {
                            // At exactly the load depth the mirror is a TrieTableNode that holds
                            // the line table. Shallower mirrors are plain TrieRoot nodes.
                            wcinFirstnode = iLength == p_dicDictionary.m_iLoadDepth ? new TrieTableNode() : new TrieRoot();
                            wcinFirstnode.m_cKey = char.ToLower(cChildChar);
                            wcinFirstnode.m_ndParent = p_wcnChildNodeIndicesToHandle;
                            wcinFirstnode.m_iLength = iLength;
                            AddNewChildNode(p_wcnChildNodeIndicesToHandle, wcinFirstnode);
                        }
                    }
                    else if (p_wcnChildNodeIndicesToHandle != null)
                    {
                        // The word node exists already, so its mirror is read from the same child
                        // position.
                        wcinFirstnode = (TrieRoot)p_wcnChildNodeIndicesToHandle.m_rndChildren[iWCNIndex];
                    }
                    // The current node becomes the parent of the next call, which lets a deeper
                    // call write a replacement node back into this node's array at iWCNIndex.
                    HandleChildNode(p_dicDictionary, strOriginalWord, strOutstandingCharacters,
                                    p_strConditions, wcnFirstnode, p_wcnChildNodeToHandle, iLength + 1, iWCNIndex,
                                    p_rbMatchedCases, wcinFirstnode, p_iLineNumber, p_riCompoundIndices
                        );
                    // Once the deeper call has finished, the word is fully handled, so the
                    // end-of-word steps below must not run again at this level.
                    return;
                }
            }
            if (p_wcnChildNodeIndicesToHandle != null && p_wcnChildNodeToHandle.m_iLength == p_dicDictionary.m_iLoadDepth)
            {
                var wciword = (TrieTableNode)p_wcnChildNodeIndicesToHandle;
                if (wciword.Table == null)
                {
                    // The first line starts the first run with count 1.
                    wciword.Table = new[] { new[] { p_iLineNumber, 1 } };
                    wciword.Size = p_iLineNumber;
                }
                else if ((p_iLineNumber - wciword.Table[wciword.Table.Length - 1][1] != wciword.Size))
                {
                    // The line does not continue the last run, so the table grows by one entry and
                    // Size moves to the new run's start.
                    var newindices = new int[wciword.Table.Length + 1][];
                    for (int i = 0; i < wciword.Table.Length; i++)
                    {
                        newindices[i] = wciword.Table[i];
                    }
                    newindices[wciword.Table.Length] = new[] { p_iLineNumber, 1 };
                    wciword.Table = newindices;
                    wciword.Size = p_iLineNumber;
                }
                else
                {
                    // The line directly follows the last run, so only that run's count grows.
                    wciword.Table[(wciword.Table.Length - 1)][1] = wciword.Table[(wciword.Table.Length - 1)][1] + 1;
                }
            }
            // The end of the word (or the load depth reached with nothing left over) is where the
            // conditions are attached.
            if (strOutstandingCharacters.Length == 0)
            {
                // The node already carries conditions, for example from an identical word on
                // another line, so one more pair is appended rather than replaced.
                if (p_wcnChildNodeToHandle is TrieValueNode)
                {
                    AddNewConditionPair(p_dicDictionary, (TrieValueNode)p_wcnChildNodeToHandle,
                                        strOriginalWord, p_strConditions, p_rbMatchedCases);
                    // Compound indices overwrite any earlier indices on the node.
                    if (p_riCompoundIndices != null)
                    {
                        ((TrieValueNode)p_wcnChildNodeToHandle).Indices = p_riCompoundIndices;
                    }
                }
                else
                {
                    // For TrieTerminal:
                    // Create a new node at the parent node that replaces the old node
                    var wcwNewWordCharacterNode = new TrieValueNode
                        {
                            m_cKey = p_wcnChildNodeToHandle.m_cKey,
                            IsWord = p_wcnChildNodeToHandle.IsWord,
                            m_iLength = p_wcnChildNodeToHandle.m_iLength,
                            m_ndParent = p_wcnChildNodeToHandle.m_ndParent,
                            m_rndChildren = p_wcnChildNodeToHandle.m_rndChildren
                        };
                    // The replacement keeps the key, IsWord flag, length, parent and children of
                    // the plain node, and gets the new pair.
                    AddNewConditionPair(p_dicDictionary, wcwNewWordCharacterNode, strOriginalWord,
                                        p_strConditions, p_rbMatchedCases);
                    if (p_riCompoundIndices != null)
                    {
                        wcwNewWordCharacterNode.Indices = p_riCompoundIndices;
                    }
                    // A null parent means the word ended on a first-level node, so the swap
                    // happens in the root's array. In both cases iIndex is the node's own slot, so
                    // order and index-trie alignment are kept.
                    if (p_wcnParentNode == null)
                    {
                        p_dicDictionary.m_wcnWordTreeRoot.m_rndChildren[iIndex] = wcwNewWordCharacterNode;
                    }
                    else
                    {
                        p_wcnParentNode.m_rndChildren[iIndex] = wcwNewWordCharacterNode;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new conditions-pair array to a word node
        /// </summary>
        private static void AddNewConditionPair(Dictionary p_oodDictionary, TrieValueNode p_wcnNode, string p_strWord,
            string p_strConditions, bool[] p_rbMatchedCases)
        {
            // Each call allocates an array one longer than before and copies the old pairs, so a
            // node with n pairs costs O(n) per addition.
            ConditionsPair[] copOldConditionsPair = (p_wcnNode).Edges;
            var copNewConditionsPair = copOldConditionsPair != null
                                           ? new ConditionsPair[(copOldConditionsPair.Length + 1)]
                                           : new ConditionsPair[1];
            for (int i = 0; i < copNewConditionsPair.Length - 1; i++)
            {
                copNewConditionsPair[i] = copOldConditionsPair[i];
            }
            // Text keeps the raw flag string, Flags is the word's case mask, and Options holds the
            // precomputed compound and affix booleans.
            var conditionsPair = new ConditionsPair
                                     {
                                         Text = p_strConditions,
                                         Flags = p_rbMatchedCases,
                                         Options = ConditionsToBooleans(p_oodDictionary, p_strConditions)
                                     };
            copNewConditionsPair[(copNewConditionsPair.Length - 1)] = conditionsPair;
            // The grown array replaces the old one; entries keep their insertion order.
            p_wcnNode.Edges = copNewConditionsPair;
        }

        /// <summary>
        /// Creates the bool array from the string condition to make it much faster to deal with.
        /// </summary>
        private static bool[] ConditionsToBooleans(Dictionary p_oodDictionary, string p_strCondition)
        {
            // Each entry is true only when that flag is configured and occurs as a substring of
            // the word's flag string. The empty check matters because Contains("") is true for any
            // string. Example: with COMPOUNDFLAG "X" and conditions "AXB", entry 2 is true.
            return new[]
                       {
                           (p_oodDictionary.m_cndConditions.m_strCompoundBegin != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundBegin),	/* m_bCompoundBegin */
                           (p_oodDictionary.m_cndConditions.m_strCompoundEnd != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundEnd),	/* m_bCompoundEnd */
                           (p_oodDictionary.m_cndConditions.m_strCompoundFlag != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundFlag),	/* m_bCompoundFlag */
                           (p_oodDictionary.m_cndConditions.m_strCompoundLast != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundLast),	/* m_bCompoundLast */
                           (p_oodDictionary.m_cndConditions.m_strCompoundMiddle != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundMiddle),	/* m_bCompoundMiddle */
                           (p_oodDictionary.m_cndConditions.m_strNeedaffix != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strNeedaffix),	/* m_bNeedAffix */
                           (p_oodDictionary.m_cndConditions.m_strOnlyInCompound != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strOnlyInCompound)	/* m_bOnlyInCompund */
                       };
        }

        #endregion
        #region Prefix/Suffix-handling

        /// <summary>
        /// Every rule of every prefix goes through the same AddAffix as the suffixes, so the prefix
        /// trie is also keyed on each rule's append text, read from its first character.
        /// </summary>
        private static void CreatePrefixTree(OpenOfficeDictionary p_oodDictionary)
        {
            // The empty array is needed before the first AddNewChildNode call, which reads its
            // Length.
            p_oodDictionary.m_acnPFXTreeRoot.m_rndChildren = new TrieChildrenNode[0];
            foreach (Affix afxSuffix in p_oodDictionary.m_cndConditions.m_rafxPrefixes)
            {
                foreach (var rstrAffixLine in afxSuffix.m_rstrAffix)
                {
                    AddAffix(p_oodDictionary, rstrAffixLine, afxSuffix,
                             p_oodDictionary.m_acnPFXTreeRoot);
                }
            }
        }

        /// <summary>
        /// Creates the SFXtree for the whole dictionary
        /// </summary>
        private static void CreateSuffixTree(OpenOfficeDictionary p_oodDictionary)
        {
            // Same procedure for suffixes, including any rules added by HandleSuffixOnSuffix.
            p_oodDictionary.m_acnSFXTreeRoot.m_rndChildren = new TrieChildrenNode[0];
            foreach (var afxSuffix in p_oodDictionary.m_cndConditions.m_rafxSuffixes)
            {
                foreach (var rstrAffixLine in afxSuffix.m_rstrAffix)
                {
                    AddAffix(p_oodDictionary, rstrAffixLine, afxSuffix,
                             p_oodDictionary.m_acnSFXTreeRoot);
                }
            }
        }

        /// <summary>
        /// Adds an affix from the OpenOffice dictionary to the affix tree
        /// </summary>
        /// <param name="rstrAffixLine">Array: [0] = 0, Content to remove, [1] = Content to add, [2] = conditions</param>
        private static void AddAffix(OpenOfficeDictionary p_oodDictionary, string[] rstrAffixLine, Affix p_afxCurrentAffix,
            TrieBranch p_afnAffixTreeRoot)
        {
            TrieBranch acnFirstnode;
            // In the rule array built by CreateConditions, slot 0 is the strip text, slot 1 the
            // append text with optional "/flags", and slot 2 the condition.
            string strAffix = rstrAffixLine[1];
            // The first-level key is '\0' when the append is empty or starts with "0" or "/".
            // Example: "ies/X" gets key 'i', while "0/AB" and "" both get '\0'.
            char cFirstLetter = (strAffix.Length > 0 && strAffix[0].ToString() != "0" && strAffix[0].ToString() != "/")
                                    ? strAffix[0]
                                    : '\0';
            int iAFCNIndex;
            // Keys are looked up and stored lowercased, so rules that differ only in case share
            // trie nodes.
            if ((acnFirstnode = (TrieBranch)Helper.
                    GetChildNode(p_afnAffixTreeRoot,
                                 char.ToLower(cFirstLetter), out iAFCNIndex)) == null)
            {
                acnFirstnode = new TrieBranch
                    {
                        m_cKey = char.ToLower(cFirstLetter),
                        m_iLength = 1
                    };
                // The new node is appended, so its index equals the old child count.
                iAFCNIndex = p_afnAffixTreeRoot.m_rndChildren.Length;
                AddNewChildNode(p_afnAffixTreeRoot, acnFirstnode);
            }
            // Slot 1 of the shared rule array is overwritten with the unconsumed remainder. The
            // recursion keeps shortening it, and AddNewAffixNodePair finally sets it to the bare
            // append text. The Affix's own rule list sees the same change.
            rstrAffixLine[1] = strAffix.Length > 0 ? strAffix.Substring(1) : strAffix;
            // The recursion starts with the first letter as the word so far, at length 2.
            HandleAffixChildNode(p_oodDictionary, rstrAffixLine, strAffix, p_afxCurrentAffix, acnFirstnode,
                                 null, cFirstLetter.ToString(), (acnFirstnode.m_iLength + 1), iAFCNIndex, p_afnAffixTreeRoot
                );
        }

        /// <summary>
        /// Adds another TrieBranch or TrieChildrenNode to the end of the tree or adds the rest information to it.
        /// </summary>
        /// <param name="p_rstrRest">All the affix information</param>
        private static void HandleAffixChildNode(OpenOfficeDictionary p_oodDictionary, string[] p_rstrRest, string p_strAffix,
            Affix p_afxCurrentAffix, TrieBranch p_afnChildNodeToHandle, TrieBranch p_afnParentNode,
            string p_strWord, int p_iLength, int p_iIndex, TrieBranch p_afnAffixTreeRoot)
        {
            TrieBranch acnNewAffixCharacterNode;
            // The descent continues while the remainder is non-empty, does not begin a flag part,
            // and the whole append does not start with '/'. Example "ies/X": after 'i', the nodes
            // 'e' and 's' are added, and the remainder "/X" stops the descent.
            if (p_rstrRest[1].Length > 0 && p_rstrRest[1][0] != '/' && p_strAffix[0] != '/')
            {
                // Child arrays are created on first use.
                if (p_afnChildNodeToHandle.m_rndChildren == null)
                {
                    p_afnChildNodeToHandle.m_rndChildren
                        = new TrieBranch[0];
                }
                string strRest = p_rstrRest[1];
                char cChar = strRest.Length > 0 ? strRest[0] : '\0';
                string strNewRest = strRest.Substring(1);
                int iACNIndex;
                if ((acnNewAffixCharacterNode = (TrieBranch)Helper.
                        GetChildNode(p_afnChildNodeToHandle, char.ToLower(cChar), out iACNIndex)) == null)
                {
                    // The node for the last append character is a TrieChildrenNode, which can hold
                    // rule groups. Inner characters get plain TrieBranch nodes. Because it is
                    // assigned to a TrieBranch variable, TrieChildrenNode derives from TrieBranch.
                    acnNewAffixCharacterNode = strNewRest.Length == 0 ? new TrieChildrenNode() : new TrieBranch();
                    acnNewAffixCharacterNode.m_ndParent = p_afnChildNodeToHandle;
                    acnNewAffixCharacterNode.m_cKey = char.ToLower(cChar);
                    acnNewAffixCharacterNode.m_iLength = p_iLength;
                    iACNIndex = p_afnChildNodeToHandle.m_rndChildren.Length;
                    AddNewChildNode(p_afnChildNodeToHandle, acnNewAffixCharacterNode);
                }
                // The remainder is written back before recursing, because the next call reads it
                // from the array rather than from a parameter.
                p_rstrRest[1] = strNewRest;
                // p_strWord collects the original-case append characters, and AddNewAffixNodePair
                // uses it for the case mask and the length.
                HandleAffixChildNode(p_oodDictionary, p_rstrRest, p_strAffix, p_afxCurrentAffix, acnNewAffixCharacterNode,
                                     p_afnChildNodeToHandle, p_strWord + cChar, p_iLength + 1, iACNIndex, p_afnAffixTreeRoot
                    );
                return;
            }
            TrieChildrenNode newchild;
            // A node that can already hold rule groups just receives one more rule.
            if (p_afnChildNodeToHandle is TrieChildrenNode)
            {
                newchild = (TrieChildrenNode)p_afnChildNodeToHandle;
                if (newchild.m_rndChildren == null)
                {
                    newchild.m_rndChildren = new TrieBranch[0];
                }
                AddNewAffixNodePair(p_oodDictionary, newchild, p_afxCurrentAffix, p_rstrRest,
                                    p_strAffix, p_strWord);
                return;
            }
            // A plain TrieBranch at the end of an append, such as the 's' of "ies/X" created while
            // "/X" was still pending, is swapped for a TrieChildrenNode that takes over its key,
            // length, parent and children.
            var awNewAffixWord = new TrieChildrenNode
                {
                    m_cKey = p_afnChildNodeToHandle.m_cKey,
                    m_iLength = p_afnChildNodeToHandle.m_iLength,
                    m_ndParent = p_afnChildNodeToHandle.m_ndParent,
                    m_rndChildren = (p_afnChildNodeToHandle.m_rndChildren == null)
                                        ? new TrieBranch[0]
                                        : p_afnChildNodeToHandle.m_rndChildren
                };
            AddNewAffixNodePair(p_oodDictionary, awNewAffixWord, p_afxCurrentAffix, p_rstrRest,
                                p_strAffix, p_strWord);
            // A null parent means the append ended at the first level, so the swap goes into the
            // root's array at the same index.
            if (p_afnParentNode == null)
            {
                p_afnAffixTreeRoot.m_rndChildren[p_iIndex] = awNewAffixWord;
            }
            else
            {
                p_afnParentNode.m_rndChildren[p_iIndex] = awNewAffixWord;
            }
        }

        /// <summary>
        /// Adds a new AffixNodePair object to the given TrieChildrenNode node.
        /// </summary>
        /// <param name="p_oodDictionary">The OpenOfficeDictionary object</param>
        /// <param name="afnChildNodeToHandle">The TrieChildrenNode node</param>
        /// <param name="p_afxCurrentAffix">The affix object</param>
        /// <param name="p_rstrRest">The trimmed or cut rest of the affix info</param>
        /// <param name="p_strAffix">The trimmed or cut rest of the affix character</param>
        /// <param name="p_strWord">The new affix word</param>
        private static void AddNewAffixNodePair(OpenOfficeDictionary p_oodDictionary, TrieChildrenNode afnChildNodeToHandle,
            Affix p_afxCurrentAffix, string[] p_rstrRest, string p_strAffix, string p_strWord)
        {
            // Key records which affix flag the rule belongs to.
            var anpNewAffixNodePair = new AffixNodePair
                {
                    Key = p_afxCurrentAffix.m_eFlag
                };
            // A remainder left at this point starts with the flag part. Example "0/AB": the
            // remainder is "/AB", AllowedKeys becomes "AB" and the append is cut to "0", which
            // then becomes "". For "/AB" the remainder is "AB", IndexOf returns -1, and -1 + 1 = 0
            // keeps the whole "AB".
            if (p_rstrRest[1].Length > 0)
            {
                int iSlashIndex = p_rstrRest[1].IndexOf('/') + 1;
                anpNewAffixNodePair.AllowedKeys = p_rstrRest[1].Substring(iSlashIndex);
                // The continuation flags are turned into the ten-entry option array once, so later
                // checks do not search strings.
                anpNewAffixNodePair.Options = ExtraConditionsToBooleans(p_oodDictionary,
                    anpNewAffixNodePair.AllowedKeys);
                p_strAffix = p_strAffix.Substring(0, p_strAffix.IndexOf('/'));
            }
            // A bare "0" stands for an empty append.
            p_strAffix = p_strAffix != "0" ? p_strAffix : "";
            p_rstrRest[1] = p_strAffix;
            // Parts is the rule array itself, so after this point slot 1 holds the clean append
            // text everywhere that array is referenced.
            anpNewAffixNodePair.Parts = p_rstrRest;
            // A '\0' word comes from an empty or flag-only append, so the node length is 0.
            // Otherwise it is the append's length, e.g. 3 for "ies".
            afnChildNodeToHandle.m_iLength = p_strWord != "\0" ? p_strWord.Length : 0;
            // The case mask has one entry per append character; the '\0' placeholder yields a
            // single false.
            var rbMatchedCases = new bool[p_strWord.Length];
            for (int i = 0; i < rbMatchedCases.Length; i++)
            {
                rbMatchedCases[i] = char.IsUpper(p_strWord[i]);
            }
            anpNewAffixNodePair.CaseMask = rbMatchedCases;
            AddToRemovedCharacters(afnChildNodeToHandle, anpNewAffixNodePair);
        }

        /// <summary>
        /// The given affix node pair is added either to the tree of this node or it creates
        /// the need character pair with values from the node pair's string array.
        /// </summary>
        /// <param name="p_anAffixNode">The node to handle</param>
        /// <param name="p_anpNewAffixNodePair">The node pair to add</param>
        private static void AddToRemovedCharacters(TrieChildrenNode p_anAffixNode, AffixNodePair p_anpNewAffixNodePair)
        {
            // Rules are grouped by their strip text, slot 0. Children must already be an array,
            // possibly empty, because both the loop and the growth below read it.
            string strCharToRemove = p_anpNewAffixNodePair.Parts[0];
            foreach (var cpRemovedCharacters in p_anAffixNode.Children)
            {
                // A group with the same strip text gets the rule appended. The group's Append
                // stays the value taken from the first rule that created it.
                if (cpRemovedCharacters.Strip == strCharToRemove)
                {
                    cpRemovedCharacters.Rules = AddAffixNodePair(cpRemovedCharacters.Rules, p_anpNewAffixNodePair);
                    return;
                }
            }
            // No group matches, so a new one is added at the end of a copied, one-longer array.
            var newremovedcharacters = new AffixGroup[p_anAffixNode.Children.Length + 1];
            for (int i = 0; i < p_anAffixNode.Children.Length; i++)
            {
                newremovedcharacters[i] = p_anAffixNode.Children[i];
            }
            var rChar = new AffixGroup
                {
                    Strip = strCharToRemove,
                    Append = p_anpNewAffixNodePair.Parts[1]
                };
            // This relies on a new AffixGroup having a non-null Rules array, because
            // AddAffixNodePair reads its Length.
            rChar.Rules = AddAffixNodePair(rChar.Rules, p_anpNewAffixNodePair);
            newremovedcharacters[(p_anAffixNode.Children.Length)] = rChar;
            p_anAffixNode.Children = newremovedcharacters;
        }

        /// <summary>
        /// Creates a new array of AffixNodePairs with the additional new node pair
        /// </summary>
        private static AffixNodePair[] AddAffixNodePair(AffixNodePair[] p_ranpAffixNodePairs,
            AffixNodePair p_anpNewAffixNodePair)
        {
            // Copy-and-grow: the old rules keep their order and the new one goes last. A null
            // input array throws.
            var newnodepair = new AffixNodePair[p_ranpAffixNodePairs.Length + 1];
            for (int i = 0; i < p_ranpAffixNodePairs.Length; i++)
            {
                newnodepair[i] = p_ranpAffixNodePairs[i];
            }
            newnodepair[p_ranpAffixNodePairs.Length] = p_anpNewAffixNodePair;
            return newnodepair;
        }


        /// <summary>
        /// Creates the bool array from the string condition to make it faster to deal with.
        /// </summary>
        /// <param name="p_oodDictionary">The OpenOfficeDictionary</param>
        /// <param name="p_strCondition">The string condition</param>
        private static bool[] ExtraConditionsToBooleans(OpenOfficeDictionary p_oodDictionary, string p_strCondition)
        {
            // Ten entries, built with the same empty-flag and substring rules as
            // ConditionsToBooleans, but with a different layout: circumfix comes first, so
            // compound-begin sits at index 1 here and at index 0 there. Readers must use the
            // layout of the array they hold.
            return new[]
                       {
                           (p_oodDictionary.m_cndConditions.m_strCircumfix != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCircumfix),	/* m_bCircumfix */
                           (p_oodDictionary.m_cndConditions.m_strCompoundBegin != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundBegin),	/* m_bCompoundBegin */
                           (p_oodDictionary.m_cndConditions.m_strCompoundEnd != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundEnd),	/* m_bCompoundEnd */
                           (p_oodDictionary.m_cndConditions.m_strCompoundFlag != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundFlag),	/* m_bCompoundFlag */
                           (p_oodDictionary.m_cndConditions.m_strCompoundForbid != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundForbid), /* m_bCompoundForbid */
                           (p_oodDictionary.m_cndConditions.m_strCompoundLast != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundLast), /* m_bCompoundLast */
                           (p_oodDictionary.m_cndConditions.m_strCompoundMiddle != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundMiddle), /* m_bCompoundMiddle */
                           (p_oodDictionary.m_cndConditions.m_strCompoundPermit != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strCompoundPermit), /* m_bCompoundPermit */
                           (p_oodDictionary.m_cndConditions.m_strNeedaffix != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strNeedaffix),	/* m_bNeedAffix */
                           (p_oodDictionary.m_cndConditions.m_strOnlyInCompound != "") && p_strCondition.Contains(p_oodDictionary.m_cndConditions.m_strOnlyInCompound)	/* m_bOnlyInCompund */
                       };
        }

        #endregion
        #region Helper/Misc

        /// <summary>
        /// Adds the given node to the child array of the parent node.
        /// </summary>
        /// <param name="parent">The parent node to add the node to</param>
        /// <param name="child">The node to be added</param>
        private static void AddNewChildNode(Node parent, Node child)
        {
            // Every addition copies the whole child array, so filling a node with n children costs
            // O(n squared) copies. The parent's array must already exist.
            var copyOfNodeArray = new Node[(parent.m_rndChildren.Length + 1)];
            for (int i = 0; i < parent.m_rndChildren.Length; i++)
            {
                copyOfNodeArray[i] = parent.m_rndChildren[i];
            }
            copyOfNodeArray[parent.m_rndChildren.Length] = child;
            parent.m_rndChildren = copyOfNodeArray;
        }
        #endregion
        /// <summary>
        /// Keeps the largest i for which b0 starts with the first i characters of a1, then returns
        /// a0 plus the rest of b0. Example: a0 "x", a1 "ab", b0 "abc" gives overlap 2 and the
        /// result "xc". HandlePrefixOnPrefix uses this to build a combined strip from two prefix
        /// rules.
        /// </summary>
        private static string createPrefixPart0(string a0, string a1, string b0)
        {
            int sameCnt = Math.Min(a1.Length, b0.Length);
            int newsameLength = 0;
            for (int i = 0; i < sameCnt; ++i)
            {
                if (b0.StartsWith(a1.Substring(0, i + 1)))
                {
                    newsameLength = i + 1;
                }
            }
            return a0 + b0.Substring(newsameLength);
        }
        /// <summary>
        /// Keeps the largest i for which a1 starts with the first i characters of b0, then returns
        /// b1 plus the rest of a1. Example: b1 "y", b0 "a", a1 "ab" gives overlap 1 and the result
        /// "yb".
        /// </summary>
        private static string createPrefixPart1(string b1, string b0, string a1)
        {
            int sameCnt = Math.Min(b0.Length, a1.Length);
            int newsameLength = 0;
            for (int i = 0; i < sameCnt; ++i)
            {
                if (a1.StartsWith(b0.Substring(0, i + 1)))
                {
                    newsameLength = i + 1;
                }
            }
            return b1 + a1.Substring(newsameLength);
        }
        /// <summary>
        /// Combines two prefix conditions. The leading part of b2 matched by a1 is removed, leaving
        /// x2. x2 is then scanned from its last character back to its first, each tail is tested
        /// against a2 with ConditionEndsWith, and the result is built from the part of a2 not
        /// covered by the overlap, the intersection ecset, and a tail of x20.
        /// </summary>
        private static string createPrefixPart2(string a1, string a2, string b2)
        {
            int commonLength = ConditionBeginsWith(a1, b2);
            string x2 = b2.Substring(commonLength);

            string a20 = a2;
            string x20 = x2;
            commonLength = 0;
            bool ecseteri = false;
            String ecset = "";
            int pl = 0;
            if (a20.Length > 0)
                for (int i = x20.Length - 1; i >= 0; --i)
                {
                    if (!ecseteri)
                    {
                        // The static scratch string is cleared before each probe, so ecset
                        // receives only that probe's intersection.
                        beginCondition = "";
                        int x = ConditionEndsWith(x20.Substring(i), a20);
                        if (x != -1 && true)
                        {
                            commonLength = x;
                            ecset = beginCondition;
                            pl = i;
                        }
                        if (x20[i] == '[') ecseteri = true;
                    }
                    if (x20[i] == ']') ecseteri = false;
                }
            else
                pl = x20.Length;
            // commonLength counts characters of a2 consumed by the overlap, so the substring keeps
            // a2's uncovered head.
            if (commonLength < a2.Length + 1)
                return a2.Substring(0, (a2.Length - commonLength)) + ecset + x20.Substring(x20.Length - pl);
            else
                return null;
        }
        /// <summary>
        /// Keeps the largest overlap where b0 ends with the last i characters of a1, then returns
        /// the rest of b0 followed by a0. Example: a0 "y", a1 "ies", b0 "s" gives overlap 1 and the
        /// result "y". HandleSuffixOnSuffix uses this to build the combined strip.
        /// </summary>
        private static string createSuffixPart0(string a0, string a1, string b0)
        {
            int sameCnt = Math.Min(a1.Length, b0.Length);
            int newsameLength = 0;
            for (int i = 0; i < sameCnt; ++i)
            {
                if (b0.EndsWith(a1.Substring(a1.Length - i - 1)))
                {
                    newsameLength = i + 1;
                }
            }
            return b0.Substring(0, b0.Length - newsameLength) + a0;
        }
        /// <summary>
        /// Keeps the largest overlap where a1 ends with the last i characters of b0, then returns
        /// the rest of a1 followed by b1. Example: b1 "x", b0 "s", a1 "ies" gives "ie" plus "x",
        /// which is "iex".
        /// </summary>
        private static string createSuffixPart1(string b1, string b0, string a1)
        {
            int sameCnt = Math.Min(b0.Length, a1.Length);
            int newsameLength = 0;
            for (int i = 0; i < sameCnt; ++i)
            {
                if (a1.EndsWith(b0.Substring(b0.Length - i - 1)))
                {
                    newsameLength = i + 1;
                }
            }
            return a1.Substring(0, a1.Length - newsameLength) + b1;
        }

        /// <summary>
        /// Combines two suffix conditions. The tail of b2 that a1 covers is removed, leaving x2,
        /// the part the stem itself must satisfy. x2 is then scanned forward for start positions
        /// where it is compatible with a2. Start positions inside a bracket class are skipped, and
        /// the last compatible position wins.
        /// </summary>
        private static string createSuffixPart2(string a1, string a2, string b2)
        {
            int commonLength = ConditionEndsWith(a1, b2);
            string x2 = b2.Substring(0, b2.Length - commonLength);

            string a20 = a2;
            string x20 = x2;
            commonLength = 0;
            bool ecseteri = false;
            String ecset = "";
            int pl = 0;
            if (a20.Length > 0)
                for (int i = 0; i < x20.Length; ++i)
                {
                    if (!ecseteri)
                    {
                        // The scratch string is cleared before each probe, so ecset holds only the
                        // intersection from the last compatible start.
                        beginCondition = "";
                        // x counts how many characters of a2 the overlap consumed, or is -1 when
                        // some position has no common character.
                        int x = ConditionBeginsWith(x20.Substring(i), a20);
                        if (x != -1 && true)
                        {
                            commonLength = x;
                            ecset = beginCondition;
                            pl = i;
                        }
                        // Once a '[' is seen, no probe starts until the matching ']' is passed, so
                        // a class is never split.
                        if (x20[i] == '[') ecseteri = true;
                    }
                    if (x20[i] == ']') ecseteri = false;
                }
            else
                pl = x20.Length;
            // The result is the non-overlapping head of x20, the intersection, then the rest of a2
            // after the overlap. With an empty a2, pl is the whole x20, so the result is x20
            // itself.
            if (commonLength < a2.Length + 1)
                return x20.Substring(0, pl) + ecset + a20.Substring(commonLength);
            else
                return null;
        }

        /// <summary>
        /// For every prefix rule whose continuation flags name another prefix, each rule of that
        /// other prefix whose condition fits the once-prefixed word yields a combined rule. The
        /// combined rule has a merged strip, append and condition, plus the union of both flag sets
        /// minus NEEDAFFIX and the used flag.
        /// </summary>
        private static void HandlePrefixOnPrefix(AffixConditions m_cdnConditionList)
        {
            // New rules are collected here and attached only after both loops, so the lists being
            // iterated are not changed and generated rules are not expanded again.
            var specialprefixfixes = new Dictionary<Affix, string[][]>();
            foreach (Affix pfx1 in m_cdnConditionList.m_rafxPrefixes)
            {
                string[][] newaffixlines = new string[0][];
                for (int i = 0; i < pfx1.m_rstrAffix.Length; i++)
                {
                    string[] affixlines = pfx1.m_rstrAffix[i];
                    string[] c = affixlines[1].Split('/');
                    if (c.Length == 2)
                    {
                        foreach (Affix pfx2 in m_cdnConditionList.m_rafxPrefixes)
                        {
                            if (c[1].Contains(pfx2.m_eFlag))
                            {
                                string a0 = affixlines[0] != "0" ? affixlines[0] : "";
                                string b0 = affixlines[2] != "." ? affixlines[2] : "";
                                for (int i2 = 0; i2 < pfx2.m_rstrAffix.Length; i2++)
                                {
                                    string[] a = pfx2.m_rstrAffix[i2][1].Split('/');
                                    string a2 = pfx2.m_rstrAffix[i2][0] != "0" ? pfx2.m_rstrAffix[i2][0] : "";
                                    string a1 = a[0];
                                    string afs = a.Length > 1 ? a[1] : "";
                                    string b2 = pfx2.m_rstrAffix[i2][2] != "." ? pfx2.m_rstrAffix[i2][2] : "";
                                    // c[0] + b0.Substring(a0.Length) approximates the word start
                                    // after the first prefix, with its append replacing its
                                    // stripped part. Only rules whose condition b2 is compatible
                                    // with that start are combined.
                                    if (ConditionBeginsWith(c[0] + b0.Substring(a0.Length), b2) != -1)
                                    {
                                        string[] newone = new string[3];
                                        newone[0] = createPrefixPart0(a0, c[0], a2);
                                        newone[1] = createPrefixPart1(a1, a2, c[0]);
                                        newone[2] = createPrefixPart2(c[0], b0, b2);
                                        string ns = c[1] + afs;
                                        // The NEEDAFFIX flag is removed, since the combined rule
                                        // is itself an affix, and so is the flag just used. A
                                        // non-empty remainder is appended as "/flags".
                                        ns = ns == "" ? ""
                                            : m_cdnConditionList.m_strNeedaffix.Length != 0
                                                  ? ns.Replace(m_cdnConditionList.m_strNeedaffix, "")
                                                  : ns;
                                        ns = ns.Replace(pfx2.m_eFlag, "");
                                        ns = ns.Length > 0 ? "/" + ns : "";
                                        newone[1] += ns;

                                        string[][] newnewa = new string[newaffixlines.Length + 1][];
                                        for (int j = 0; j < newaffixlines.Length; j++)
                                            newnewa[j] = newaffixlines[j];
                                        newnewa[newaffixlines.Length] = newone;
                                        newaffixlines = newnewa;
                                    }
                                }
                            }
                        }
                    }
                }
                if (newaffixlines.Length != 0) specialprefixfixes.Add(pfx1, newaffixlines);
            }

            // Each affected prefix gets its generated rules appended after its original ones.
            foreach (Affix pfx1 in specialprefixfixes.Keys)
            {
                var concat = new List<string[]>();
                for (int i = 0; i < pfx1.m_rstrAffix.Length; i++)
                    concat.Add(pfx1.m_rstrAffix[i]);
                concat.AddRange(specialprefixfixes[pfx1]);
                pfx1.m_rstrAffix = concat.ToArray();
            }
        }

        /// <summary>
        /// Suffix mirror of HandlePrefixOnPrefix. Each suffix rule carrying another suffix's flag
        /// is chained with each compatible rule of that suffix into one combined rule.
        /// PrepareWordAdding calls it before CreateSuffixTree.
        /// </summary>
        private static void HandleSuffixOnSuffix(AffixConditions m_cdnConditionList)
        {
            var specialsuffixfixes = new Dictionary<Affix, string[][]>();
            foreach (Affix pfx1 in m_cdnConditionList.m_rafxSuffixes)
            {
                string[][] newaffixlines = new string[0][];
                for (int i = 0; i < pfx1.m_rstrAffix.Length; i++)
                {
                    string[] affixlines = pfx1.m_rstrAffix[i];
                    string[] c = affixlines[1].Split('/');
                    if (c.Length == 2)
                    {
                        foreach (Affix pfx2 in m_cdnConditionList.m_rafxSuffixes)
                        {
                            // Flag membership is a substring test on the continuation string, so
                            // with two-character flags "AB" also matches inside "XABY".
                            if (c[1].Contains(pfx2.m_eFlag))
                            {
                                string a0 = affixlines[0] != "0" ? affixlines[0] : "";
                                string b0 = affixlines[2] != "." ? affixlines[2] : "";
                                for (int i2 = 0; i2 < pfx2.m_rstrAffix.Length; i2++)
                                {
                                    string[] a = pfx2.m_rstrAffix[i2][1].Split('/');
                                    string a2 = pfx2.m_rstrAffix[i2][0] != "0" ? pfx2.m_rstrAffix[i2][0] : "";
                                    string a1 = a[0];
                                    string afs = a.Length > 1 ? a[1] : "";
                                    string b2 = pfx2.m_rstrAffix[i2][2] != "." ? pfx2.m_rstrAffix[i2][2] : "";
                                    // b0 minus the strip's length, followed by the append,
                                    // approximates the word ending after the first suffix.
                                    // CreateConditions makes every condition at least as long as
                                    // its strip, so the length passed to Substring is never
                                    // negative.
                                    if (ConditionEndsWith(b0.Substring(0, b0.Length - a0.Length) + c[0], b2) != -1)
                                    {
                                        string[] newone = new string[3];
                                        // The combined strip comes from strip1 plus the part of
                                        // strip2 that append1 does not supply. The combined append
                                        // is append1 minus what strip2 removes, followed by
                                        // append2. The combined condition comes from
                                        // createSuffixPart2.
                                        newone[0] = createSuffixPart0(a0, c[0], a2);
                                        newone[1] = createSuffixPart1(a1, a2, c[0]);
                                        newone[2] = createSuffixPart2(c[0], b0, b2);
                                        string ns = c[1] + afs;
                                        ns = ns == "" ? ""
                                            : m_cdnConditionList.m_strNeedaffix.Length != 0
                                                  ? ns.Replace(m_cdnConditionList.m_strNeedaffix, "")
                                                  : ns;
                                        // Removing the used flag prevents the combined rule from
                                        // chaining the same suffix again.
                                        ns = ns.Replace(pfx2.m_eFlag, "");
                                        ns = ns.Length > 0 ? "/" + ns : "";
                                        newone[1] += ns;

                                        string[][] newnewa = new string[newaffixlines.Length + 1][];
                                        for (int j = 0; j < newaffixlines.Length; j++)
                                            newnewa[j] = newaffixlines[j];
                                        newnewa[newaffixlines.Length] = newone;
                                        newaffixlines = newnewa;
                                    }
                                }
                            }
                        }
                    }
                }
                if (newaffixlines.Length != 0) specialsuffixfixes.Add(pfx1, newaffixlines);
            }

            // Generated rules are appended after the originals, so existing rule indices stay
            // unchanged.
            foreach (Affix pfx1 in specialsuffixfixes.Keys)
            {
                var concat = new List<string[]>();
                for (int i = 0; i < pfx1.m_rstrAffix.Length; i++)
                    concat.Add(pfx1.m_rstrAffix[i]);
                concat.AddRange(specialsuffixfixes[pfx1]);
                pfx1.m_rstrAffix = concat.ToArray();
            }
        }

        #region Conversion

        /// <summary>
        /// Scratch output of ConditionBeginsWith and ConditionEndsWith: the intersection condition
        /// built while matching. It is static and shared, so a caller must clear it before a
        /// top-level call and read it immediately afterwards.
        /// </summary>
        private static string beginCondition = "";

        /// <summary>
        /// Matches two conditions from their ends, one position at a time, where a position is a
        /// single character or a bracket class, optionally negated with '^'. It returns how many
        /// characters of condition2 the overlap covers, or -1 if some position has no common
        /// character. The intersection is prepended to beginCondition. Example: "xa" against "[ab]"
        /// gives intersection "a" and returns 4, the length of "[ab]".
        /// </summary>
        private static int ConditionEndsWith(string condition1, string condition2)
        {
            int s = 0;
            int x0 = condition1.Length - 1;
            int y0 = condition2.Length - 1;
            // An empty side ends the recursion with 0, so the overlap stops where the shorter
            // condition runs out.
            if (condition2.Length == 0 || condition1.Length == 0) return s;
            char x = condition1[x0];
            char y = condition2[y0];
            String xs = "";
            String ys = "";
            String xy = "";
            String yNotx = "";
            String xNoty = "";
            bool xn = false;
            bool yn = false;
            bool res = false;
            // The class is read backwards from ']' to '[', so ys holds its characters in reverse
            // order, and yn records a '^'.
            if (y == ']')
            {
                y0--;
                while ((y = condition2[y0]) != '[')
                {
                    if (y != '^') ys += y; else yn = true;
                    --y0;
                }
                // Both positions are classes, so common characters go to xy and the others to
                // yNotx and xNoty.
                if (x == ']')
                {
                    x0--;
                    while ((x = condition1[x0]) != '[')
                    {
                        if (x != '^') xs += x; else xn = true;
                        --x0;
                    }

                    // matching chars are in inX==true case
                    for (int i = 0; i < ys.Length; ++i)
                        for (int j = 0; j < xs.Length; ++j)
                            if (ys[i] == xs[j])
                            {
                                res = true;
                                xy += xs[j];
                            }
                            else
                            {
                                yNotx += ys[i];
                            }
                    xNoty = xs;
                    for (int i = 0; i < xy.Length; ++i)
                        xNoty = xNoty.Replace(xy[i], '\0');

                    if (res) res = (yn == xn); else res = yn || xn;
                }
                else
                {
                    // x is a plain character tested against y's class; xNoty is empty when it
                    // belongs to the class.
                    for (int j = 0; j < ys.Length; ++j)
                        if (x == ys[j])
                        {
                            res = true;
                            xy += ys[j];
                        }
                        else
                        {
                            yNotx += ys[j];
                        }
                    xNoty = res ? "" : x + "";
                }

            }
            else if (x == ']')
            {
                x0--;
                while ((x = condition1[x0]) != '[')
                {
                    if (x != '^') xs += x; else xn = true;
                    --x0;
                }

                for (int j = 0; j < xs.Length; ++j)
                    if (y == xs[j])
                    {
                        res = true;
                        xy += xs[j];
                    }
                    else
                    {
                        xNoty += xs[j];
                    }
                yNotx = res ? "" : y + "";

            }
            else
            {
                // Two plain characters match only when they are equal.
                res = (y == x);
                if (res) xy = x + ""; else
                {
                    xNoty = x + "";
                    yNotx = y + "";
                }
            }

            // now rebuild answer
            String cset = "";
            // Building the position's intersection: two negated classes give the negated union of
            // their characters, a negated class against a positive one keeps the positive side's
            // characters not excluded, and two positive sides keep the common characters. An empty
            // result returns -1, meaning the conditions cannot both hold.
            if (xn)
            {
                if (yn)
                {
                    String v = xy + xNoty + yNotx;
                    // A single character is written without brackets; more than one becomes a
                    // class.
                    if (v.Length > 1) cset = "[^" + v + "]";
                    else cset = v;
                }
                else
                {
                    if (yNotx.Length == 0) return -1;
                    if (yNotx.Length > 1) cset = "[" + yNotx + "]";
                    else cset = yNotx;
                }
            }
            else if (yn)
            {
                if (xNoty.Length == 0) return -1;
                if (xNoty.Length > 1) cset = "[" + xNoty + "]";
                else cset = xNoty;
            }
            else
            {
                if (xy.Length == 0) return -1;
                if (xy.Length > 1) cset = "[" + xy + "]";
                else cset = xy;
            }
            if (cset.Length > 0)
            {
                // Prepending keeps beginCondition in left-to-right order while matching runs from
                // the right.
                beginCondition = cset + beginCondition;
                // Recurses on everything before the current positions: x0 and y0 point at the '['
                // of a class, or at the last plain character.
                int xx = ConditionEndsWith(condition1.Substring(0, x0), condition2.Substring(0, y0));
                if (xx != -1)
                {
                    // The count adds 1 for a plain character and the full class text for a class.
                    // Example: "[ab]" adds 1 + 2 + 1 = 4, and "[^ab]" adds 1 + 2 + 2 = 5.
                    s = xx + 1;
                    if (ys.Length > 0)
                    {
                        s += yn ? ys.Length + 2 : ys.Length + 1;
                    }
                }
                else s = xx;
            }
            else
            {
                // Without an intersection, condition1 is taken whole into the scratch string.
                beginCondition = condition1 + beginCondition;
            }
            return s;
        }


        /// <summary>
        /// Forward mirror of ConditionEndsWith. Example: "ab" against "a[bc]d" matches 'a', then
        /// 'b' inside "[bc]", then stops because "ab" is used up. It returns 1 + 4 = 5 for the
        /// prefix "a[bc]", and beginCondition becomes "ab".
        /// </summary>
        private static int ConditionBeginsWith(string condition1, string condition2)
        {
            int s = 0;
            int x0 = 0;
            int y0 = 0;
            if (condition1.Length == 0 || condition2.Length == 0) return s;
            char x = condition1[x0];
            char y = condition2[y0];
            String xs = "";
            String ys = "";
            String xy = "";
            String yNotx = "";
            String xNoty = "";
            bool xn = false;
            bool yn = false;
            bool res = false;
            // The class is read forwards from '[' to ']'; a '^' sets yn instead of being
            // collected.
            if (y == '[')
            {
                y0++;
                while ((y = condition2[y0]) != ']')
                {
                    if (y != '^') ys += y; else yn = true;
                    y0++;
                }
                if (x == '[')
                {
                    x0++;
                    while ((x = condition1[x0]) != ']')
                    {
                        if (x != '^') xs += x; else xn = true;
                        x0++;
                    }

                    // matching chars are in inX==true case
                    for (int i = 0; i < ys.Length; ++i)
                        for (int j = 0; j < xs.Length; ++j)
                            if (ys[i] == xs[j])
                            {
                                res = true;
                                xy += xs[j];
                            }
                            else
                            {
                                yNotx += ys[i];
                            }
                    xNoty = xs;
                    for (int i = 0; i < xy.Length; ++i)
                        xNoty = xNoty.Replace(xy[i], '\0');

                    if (res) res = (yn == xn); else res = yn || xn;
                }
                else
                {
                    for (int j = 0; j < ys.Length; ++j)
                        if (x == ys[j])
                        {
                            res = true;
                            xy += ys[j];
                        }
                        else
                        {
                            yNotx += ys[j];
                        }
                    xNoty = res ? "" : x + "";
                }

            }
            else if (x == '[')
            {
                x0++;
                while ((x = condition1[x0]) != ']')
                {
                    if (x != '^') xs += x; else xn = true;
                    x0++;
                }

                for (int j = 0; j < xs.Length; ++j)
                    if (y == xs[j])
                    {
                        res = true;
                        xy += xs[j];
                    }
                    else
                    {
                        xNoty += xs[j];
                    }
                yNotx = res ? "" : y + "";

            }
            else
            {
                res = (y == x);
                if (res) xy = x + ""; else
                {
                    xNoty = x + "";
                    yNotx = y + "";
                }
            }

            // now rebuild answer
            String cset = "";
            // Same intersection rules as in ConditionEndsWith, with -1 when a position shares no
            // character.
            if (xn)
            {
                if (yn)
                {
                    String v = xy + xNoty + yNotx;
                    if (v.Length > 1) cset = "[^" + v + "]";
                    else cset = v;
                }
                else
                {
                    if (yNotx.Length == 0) return -1;
                    if (yNotx.Length > 1) cset = "[" + yNotx + "]";
                    else cset = yNotx;
                }
            }
            else if (yn)
            {
                if (xNoty.Length == 0) return -1;
                if (xNoty.Length > 1) cset = "[" + xNoty + "]";
                else cset = xNoty;
            }
            else
            {
                if (xy.Length == 0) return -1;
                if (xy.Length > 1) cset = "[" + xy + "]";
                else cset = xy;
            }
            if (cset.Length > 0)
            {
                // Appending keeps beginCondition in left-to-right order while matching runs
                // forward.
                beginCondition += cset;
                // x0 and y0 point at the ']' of a class or at a plain character, so +1 continues
                // just after it.
                int xx = ConditionBeginsWith(condition1.Substring(x0 + 1), condition2.Substring(y0 + 1));
                if (xx != -1)
                {
                    s = xx + 1;
                    if (ys.Length > 0)
                    {
                        // Same counting as in ConditionEndsWith: 1 per plain character, or the
                        // full text of a class.
                        s += yn ? ys.Length + 2 : ys.Length + 1;
                    }
                }
                else s = xx;
            }
            else
            {
                beginCondition = condition1 + beginCondition;
            }
            return s;
        }
        #endregion
        #region NUM
        /// <summary>
        /// Reads the conditions from the line and stores them in a new or existing conditions object
        /// </summary>
        /// <param name="p_oodDictionary">The dictionary</param>
        internal static void CreateConditions(OpenOfficeDictionary p_oodDictionary)
        {
            // Locals that record which language-specific handling applies while the affix lines
            // are parsed.
            bool m_bIsArabian = false;
            bool m_bIsCatalan = false;
            bool m_bIsFrench = false;
            bool m_bIsItalian = false;
            bool m_bIsOccitan = false;
            bool m_bIsSlovakian = false;
            bool m_bWasNUM = false;
            bool m_bLastBreak = false;
            var ruleIndex = 0;
            // Resetting both counters restarts NUM code numbering at "00" for each parse.
            m_iNUMKeyIndex0 = (int)'0';
            m_iNUMKeyIndex1 = (int)'0';
            string[] strLines;
            // Preloaded affix lines take precedence over reading m_strAffPath.
            if (p_oodDictionary.m_rstrAffLines == null)
            {
                strLines = File.ReadAllLines(p_oodDictionary.m_strAffPath, p_oodDictionary.m_encEncoding);
            }
            else
            {
                strLines = p_oodDictionary.m_rstrAffLines;
            }

            // ar, ca and fr match on the first two letters of the language name; it-IT, oc-FR and
            // sk-SK need the full name. The name must have at least two characters, or Substring
            // throws.
            if (p_oodDictionary.m_ciLanguage != null)
            {
                string name = p_oodDictionary.m_ciLanguage.Name;
                string substring = p_oodDictionary.m_ciLanguage.Name.Substring(0, 2);
                m_bIsArabian = (substring == "ar");
                m_bIsCatalan = (substring == "ca");
                m_bIsFrench = (substring == "fr");
                m_bIsItalian = (name == "it-IT");
                m_bIsOccitan = (name == "oc-FR");
                m_bIsSlovakian = (name == "sk-SK");
            }

            // AF aliases and the FLAG mode are collected in a separate pass first, because the
            // rule lines below are read according to them.
            SearchFlag(p_oodDictionary.m_cndConditions, strLines);

            // Num mode is switched to Long while the lines are parsed, because NumToDefault turns
            // numeric flags into two-character codes that GetSuffix and GetPrefix must compare in
            // Long mode. It is restored after the loop.
            if (p_oodDictionary.m_cndConditions.m_eFlagMode == FlagMode.Num)
            {
                m_bWasNUM = true;
                p_oodDictionary.m_cndConditions.m_eFlagMode = FlagMode.Long;
            }
            p_oodDictionary.m_cndConditions.m_bForcedUTF8 = (((m_bIsArabian | m_bIsFrench) | m_bIsItalian) | m_bIsSlovakian);
            // These languages get the apostrophe as a word character, and Catalan also gets "·"
            // and "-". These characters end up in the alphabet regex built by PrepareWordAdding.
            if ((((m_bIsItalian | m_bIsFrench) | m_bIsCatalan) | m_bIsOccitan))
            {
                p_oodDictionary.m_cndConditions.m_strAlphabetSpecialCharacters = p_oodDictionary.m_cndConditions.
                    m_strAlphabetSpecialCharacters + "'";
                if (m_bIsCatalan)
                {
                    p_oodDictionary.m_cndConditions.m_strAlphabetSpecialCharacters = p_oodDictionary.m_cndConditions.
                        m_strAlphabetSpecialCharacters + "·-";
                }
            }
            int i;
            for (i = 0; i < strLines.Length; i++)
            {
                string strLine = strLines[i];
                string strLine0 = strLine;
                // In forced-UTF-8 mode every affix line gets the same substitution as the
                // word-list lines. Arabic lines additionally have "9/" collapsed to "9".
                if (p_oodDictionary.m_cndConditions.m_bForcedUTF8)
                {
                    strLine0 = ReplaceBadCharacter(strLine, p_oodDictionary.m_cndConditions.m_bIsSlovakian);
                    if (m_bIsArabian)
                    {
                        strLine0 = strLine0.Replace("9/", "9");
                    }
                }
                // The match is the text before the first '#', so comments are cut off. Empty lines
                // and lines starting with '#' produce no match and are skipped.
                MatchCollection matchCollection = rgxRegex.Matches(strLine0);
                if (matchCollection.Count > 0)
                {
                    string str4 = matchCollection[0].Value;
                    // In Num mode, each line except BREAK lines is rebuilt with its numeric flag
                    // replaced by a code.
                    if (m_bWasNUM && !str4.StartsWith("BREAK"))
                    {
                        str4 = NumToDefault(str4, p_oodDictionary.m_cndConditions);
                    }
                    // Tokens are runs of characters that are neither whitespace nor '#'.
                    MatchCollection matchCollection2 = rgxRegexB.Matches(str4);
                    if ((matchCollection2.Count > 0) && (matchCollection2[0].Value != "#"))
                    {
                        switch (matchCollection2[0].Value)
                        {
                            // A flag's first SFX line creates the Affix, because GetSuffix finds
                            // nothing yet. Every later line with the same flag is read as a rule.
                            case "SFX":
                                Affix suffix;
                                if ((suffix = GetSuffix(p_oodDictionary.m_cndConditions, matchCollection2[1].Value)) == null)
                                {
                                    ruleIndex = 0;
                                    // The rule array is sized from the header's fourth token, the
                                    // rule count. A non-numeric count throws FormatException, and
                                    // more rules than declared would overrun the array.
                                    suffix = new Affix
                                                 {
                                                     m_eFlag = matchCollection2[1].Value,
                                                     m_rstrAffix = new string[(Convert.ToInt32(matchCollection2[3].Value))][]
                                                 };
                                    p_oodDictionary.m_cndConditions.m_rafxSuffixes = Helper.AddNewAffix(p_oodDictionary.m_cndConditions.m_rafxSuffixes, suffix);
                                    // The lookup tables are indexed by character code, so a flag
                                    // character must have a code below 592.
                                    m_rbSuffixes0[suffix.m_eFlag[0]] = true;
                                    if (p_oodDictionary.m_cndConditions.m_eFlagMode != FlagMode.Long)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        // In Long mode the second flag character is recorded too,
                                        // and GetSuffix checks both before scanning the list.
                                        m_rbSuffixes1[suffix.m_eFlag[1]] = true;
                                    }
                                    continue;
                                }
                                // In affix rules "0" means nothing is stripped or appended.
                                string strChangeSuffix = (matchCollection2[2].Value == "0") ? "" : matchCollection2[2].Value;
                                string strReplacementSuffix = (matchCollection2[3].Value == "0") ? "" : matchCollection2[3].Value;
                                // Dots are removed from the condition; a rule with no fifth token
                                // gets "".
                                string strConditionsSuffix = (matchCollection2.Count == 4) ? "" : matchCollection2[4].Value.Replace(".", "");
                                if (matchCollection2.Count == 5 && strChangeSuffix.Length > strConditionsSuffix.Length && !strConditionsSuffix.Contains("]"))
                                {
                                    strConditionsSuffix = strChangeSuffix;
                                }
                                // After these two adjustments the condition is never shorter than
                                // the strip. Example: strip "ies" with condition "s" becomes
                                // condition "ies". HandleSuffixOnSuffix and HandlePrefixOnPrefix
                                // depend on this when they subtract the strip length.
                                if (strConditionsSuffix.Length < strChangeSuffix.Length)
                                {
                                    strConditionsSuffix = strChangeSuffix.Substring(strChangeSuffix.Length - strChangeSuffix.Length);
                                }
                                // Rule layout used everywhere else: strip, append with optional
                                // "/flags", condition.
                                string[] aChangeArray = { strChangeSuffix, strReplacementSuffix, strConditionsSuffix };
                                // ruleIndex is reset only by a header, so a flag's rules must
                                // follow its header directly, without lines of another flag in
                                // between.
                                suffix.m_rstrAffix[ruleIndex] = aChangeArray;
                                ruleIndex++;
                                continue;
                            // Prefix lines follow exactly the same header and rule scheme as SFX,
                            // with their own lookup tables.
                            case "PFX":
                                Affix prefix;
                                if ((prefix = GetPrefix(p_oodDictionary.m_cndConditions, matchCollection2[1].Value)) == null)
                                {
                                    ruleIndex = 0;
                                    prefix = new Affix
                                                 {
                                                     m_eFlag = matchCollection2[1].Value,
                                                     m_rstrAffix = new string[(Convert.ToInt32(matchCollection2[3].Value))][]
                                                 };
                                    p_oodDictionary.m_cndConditions.m_rafxPrefixes = Helper.AddNewAffix(p_oodDictionary.m_cndConditions.m_rafxPrefixes, prefix);
                                    m_rbPrefixes0[prefix.m_eFlag[0]] = true;
                                    if (p_oodDictionary.m_cndConditions.m_eFlagMode != FlagMode.Long)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        m_rbPrefixes1[prefix.m_eFlag[1]] = true;
                                    }
                                    continue;
                                }
                                string strChangePrefix = (matchCollection2[2].Value == "0") ? "" : matchCollection2[2].Value;
                                string strReplacementPrefix = (matchCollection2[3].Value == "0") ? "" : matchCollection2[3].Value;
                                string strConditionsPrefix = (matchCollection2.Count == 4) ? "" : matchCollection2[4].Value.Replace(".", "");
                                if (matchCollection2.Count == 5 && strChangePrefix.Length > strConditionsPrefix.Length && !strConditionsPrefix.Contains("]"))
                                {
                                    strConditionsPrefix = strChangePrefix;
                                }
                                if (strConditionsPrefix.Length < strChangePrefix.Length)
                                {
                                    strConditionsPrefix = strChangePrefix.Substring(strChangePrefix.Length - strChangePrefix.Length);
                                }
                                string[] aChangeArrayPre = { strChangePrefix, strReplacementPrefix, strConditionsPrefix };
                                prefix.m_rstrAffix[ruleIndex] = aChangeArrayPre;
                                ruleIndex++;
                                continue;
                            // The first BREAK line with a numeric argument is the count header.
                            // Every BREAK line after it has '^' and '$' removed and adds its
                            // character to m_strBreakChar, unless the result is longer than one
                            // character or is already there. Example: "BREAK 2", "BREAK ^-",
                            // "BREAK -" adds "-" once.
                            case "BREAK":
                                if (m_bLastBreak)
                                {
                                    string txtNewEncoding = matchCollection2[1].Value.Replace("$", "");
                                    txtNewEncoding = txtNewEncoding.Replace("^", "");
                                    if (txtNewEncoding.Length == 1 && p_oodDictionary.m_cndConditions.m_strBreakChar.IndexOf(txtNewEncoding[0]) == -1)
                                    {
                                        p_oodDictionary.m_cndConditions.m_strBreakChar = p_oodDictionary.m_cndConditions.m_strBreakChar + txtNewEncoding[0];
                                        continue;
                                    }
                                    continue;
                                }
                                else
                                {
                                    m_bLastBreak = IsNumeric(matchCollection2[1].Value);
                                    continue;
                                }
                            // Each COMPOUND* keyword and ONLYINCOMPOUND turns on
                            // m_bCanCreateCompounds; NEEDAFFIX and CIRCUMFIX below do not. Numeric
                            // values go through Convert.ToInt32, which throws on non-numeric text.
                            case "COMPOUNDMIN":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_iMinCompoundLength = Convert.ToInt32(matchCollection2[1].Value);
                                continue;
                            case "COMPOUNDWORDMAX":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_iCompoundmax = Convert.ToInt32(matchCollection2[1].Value);
                                continue;
                            // Flag values are stored as strings. In Num mode, NumToDefault has
                            // already replaced them with their two-character codes.
                            case "COMPOUNDFLAG":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundFlag = matchCollection2[1].Value;
                                continue;
                            case "COMPOUNDBEGIN":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundBegin = matchCollection2[1].Value;
                                continue;
                            case "COMPOUNDLAST":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundLast = matchCollection2[1].Value;
                                continue;
                            case "COMPOUNDEND":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundEnd = matchCollection2[1].Value;
                                continue;
                            case "COMPOUNDMIDDLE":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundMiddle = matchCollection2[1].Value;
                                continue;
                            case "ONLYINCOMPOUND":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strOnlyInCompound = matchCollection2[1].Value;
                                continue;
                            case "COMPOUNDPERMITFLAG":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundPermit = matchCollection2[1].Value;
                                continue;
                            case "COMPOUNDFORBIDFLAG":
                                p_oodDictionary.m_bCanCreateCompounds = true;
                                p_oodDictionary.m_cndConditions.m_strCompoundForbid = matchCollection2[1].Value;
                                continue;
                            // The NEEDAFFIX flag is later removed from continuation flags of
                            // generated rules and feeds the option arrays.
                            case "NEEDAFFIX":
                                p_oodDictionary.m_cndConditions.m_strNeedaffix = matchCollection2[1].Value;
                                continue;
                            case "CIRCUMFIX":
                                p_oodDictionary.m_cndConditions.m_strCircumfix = matchCollection2[1].Value;
                                continue;
                            // '.' and '-' in WORDCHARS also become break characters. All of its
                            // characters are added to the alphabet's special characters.
                            case "WORDCHARS":
                                string wordchars = matchCollection2[1].Value;
                                string wcs = wordchars;
                                for (int a = 0; a < wcs.Length; a++)
                                {
                                    char b = wcs[a];
                                    if (b == '.' || b == '-')
                                    {
                                        p_oodDictionary.m_cndConditions.m_strBreakChar = p_oodDictionary.m_cndConditions.m_strBreakChar + b;
                                    }
                                }
                                p_oodDictionary.m_cndConditions.m_strAlphabetSpecialCharacters = p_oodDictionary.
                                    m_cndConditions.m_strAlphabetSpecialCharacters + wordchars;
                                continue;
                            // Only lines with exactly three tokens are pairs. The count line
                            // "ICONV n" has two and is skipped.
                            case "ICONV":
                                if (matchCollection2.Count != 3)
                                {
                                    continue;
                                }
                                p_oodDictionary.m_cndConditions.m_rstrStringFromICONVToSearch = Helper.AddNewString(p_oodDictionary.m_cndConditions.m_rstrStringFromICONVToSearch, matchCollection2[1].Value);
                                p_oodDictionary.m_cndConditions.m_rstrStringFromICONVToReplaceWith = Helper.AddNewString(p_oodDictionary.m_cndConditions.m_rstrStringFromICONVToReplaceWith, matchCollection2[2].Value);
                                continue;
                            // Same three-token rule as ICONV; both sides are trimmed, and the key
                            // list is built through AddNewREPKey.
                            case "REP":
                                if (matchCollection2.Count == 3)
                                {
                                    p_oodDictionary.m_cndConditions.m_rstrREPKeysToSearch = Helper.AddNewREPKey(p_oodDictionary.m_cndConditions.m_rstrREPKeysToSearch, matchCollection2[1].Value.Trim());
                                    p_oodDictionary.m_cndConditions.m_rstrReplacementsToREPPairs = Helper.AddNewString(p_oodDictionary.m_cndConditions.m_rstrReplacementsToREPPairs, matchCollection2[2].Value.Trim());
                                    continue;
                                }
                                continue;
                        }
                    }
                }
            }

            // Num mode is restored, and every rule's continuation flags are rewritten into the
            // codes assigned during the loop.
            if (m_bWasNUM)
            {
                p_oodDictionary.m_cndConditions.m_eFlagMode = FlagMode.Num;
                NUMAffixesToLONG(p_oodDictionary.m_cndConditions);
            }

            // With AF aliases, a rule's "/n" is replaced by the n-th collected AF entry.
            // SearchFlag also stores the token of the count line "AF k" at index 0, so alias 1
            // lands on the first real alias line.
            if (p_oodDictionary.m_cndConditions.m_bUseFlagAF)
            {
                Affix[] suffixarray = p_oodDictionary.m_cndConditions.m_rafxSuffixes;
                for (i = 0; i < suffixarray.Length; i++)
                {
                    Affix affix = suffixarray[i];

                    for (int a = 0; a < affix.m_rstrAffix.Length; a++)
                    {
                        string[] an = affix.m_rstrAffix[a];
                        string[] h = an[1].Split('/');
                        if (h.Length == 2)
                        {
                            // Example: an append "es/2" becomes "es/" followed by the second alias
                            // line's flags. Only appends with exactly one slash are changed.
                            an[1] = h[0] + "/" + p_oodDictionary.m_cndConditions.m_rAFFlags[Convert.ToInt32(h[1])];
                        }
                    }
                }
                // The same resolution is applied to the prefix rules, reusing the suffixarray
                // variable.
                suffixarray = p_oodDictionary.m_cndConditions.m_rafxPrefixes;
                for (i = 0; i < suffixarray.Length; i++)
                {
                    Affix affix = suffixarray[i];

                    for (int a = 0; a < affix.m_rstrAffix.Length; a++)
                    {
                        string[] an = affix.m_rstrAffix[a];
                        string[] h = an[1].Split('/');
                        if (h.Length == 2)
                        {
                            an[1] = h[0] + "/" + p_oodDictionary.m_cndConditions.m_rAFFlags[Convert.ToInt32(h[1])];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the given string contains only number characters.
        /// </summary>
        /// <param name="inputData">The string to check</param>
        /// <returns>Whether it is numeric</returns>
        private static bool IsNumeric(string inputData)
        {
            // True only for one or more ASCII or Unicode digits and nothing else; an empty string
            // gives false.
            Regex rgxNumeric = new Regex("^\\d+$");
            return rgxNumeric.Match(inputData).Success;
        }

        /// <summary>
        /// Convrts the given matches to string with numbers converted to "AB" flag forms.
        /// </summary>
        /// <param name="matches">The matches to convert</param>
        /// <param name="cndNewConditions">The Conditions to handle</param>
        /// <returns>The converted matches to the -default flagmode AB form</returns>
        private static string NumToDefault(string matches, AffixConditions cndNewConditions)
        {
            // The second token, the flag of SFX, PFX, COMPOUNDFLAG and similar lines, is replaced
            // by a code: the first new flag gets "00", the next "10", and so on. Example: "SFX 123
            // Y 2" becomes "SFX 00 Y 2 ", and a later "SFX 123 ..." line reuses "00". The trailing
            // space does no harm because the line is tokenized again.
            MatchCollection matchCollection2 = rgxRegexB.Matches(matches);
            string strReturn = "";
            if (matchCollection2.Count >= 2)
            {
                string strToHandle = matchCollection2[1].Value;
                // For these keywords the second token is a number, a character list or a mode name
                // rather than a flag, so it is left unchanged.
                if ((!(matchCollection2[0].Value == "WORDCHARS") && !(matchCollection2[0].Value == "COMPOUNDMIN")) && ((!(matchCollection2[0].Value == "COMPOUNDWORDMAX") && !(matchCollection2[0].Value == "ICONV")) && !(matchCollection2[0].Value == "FLAG"))
                    && !(matchCollection2[0].Value == "SET") && !(matchCollection2[0].Value == "TRY"))
                {
                    // The original numbers and their codes are kept in two parallel lists at the
                    // same index, which NUM2LONG relies on.
                    int i = Helper.GetIndex(cndNewConditions.m_rstrAffixCharactersFromAF, strToHandle);
                    if (i == -1)
                    {
                        cndNewConditions.m_rstrAffixCharactersFromAF = Helper.AddNewString(
                            cndNewConditions.m_rstrAffixCharactersFromAF, strToHandle);
                        char key0 = (char)m_iNUMKeyIndex0;
                        char key1 = (char)m_iNUMKeyIndex1;
                        string value = "" + key0 + key1;
                        strToHandle = value;
                        cndNewConditions.m_rstrAffFlags = Helper.AddNewString(cndNewConditions.m_rstrAffFlags, value);
                        // The inner call advances the first code character and reports a wrap, and
                        // the outer overload then advances the second character.
                        IncreaseNUMCharacter(IncreaseNUMCharacter(cndNewConditions));
                    }
                    else
                    {
                        strToHandle = cndNewConditions.m_rstrAffFlags[i];
                    }
                }
                for (int m = 0; m < matchCollection2.Count; m++)
                {
                    if (m != 1)
                    {
                        strReturn = strReturn + matchCollection2[m].Value + " ";
                    }
                    else
                    {
                        strReturn = strReturn + strToHandle + " ";
                    }
                }
            }
            else
            {
                // A single token is returned unchanged; a line with no tokens becomes "".
                strReturn = matchCollection2.Count == 1 ? matchCollection2[0].Value : "";
            }
            return strReturn;
        }

        /// <summary>
        /// Converts NUM based suffixes and prefixes to long flag mode affixes
        /// </summary>
        /// <param name="cndNewConditions">The conditions object</param>
        private static void NUMAffixesToLONG(AffixConditions cndNewConditions)
        {
            // Rewrites the "/flags" part of every rule's append through NUM2LONG. It must run
            // after the loop, once every number has a code.
            foreach (Affix cdaNewAffix in cndNewConditions.m_rafxSuffixes)
            {
                foreach (string[] t in cdaNewAffix.m_rstrAffix)
                {
                    t[1] = NUM2LONG(cndNewConditions, t[1]);
                }
            }
            foreach (Affix cdaNewPrefix in cndNewConditions.m_rafxPrefixes)
            {
                foreach (string[] t in cdaNewPrefix.m_rstrAffix)
                {
                    t[1] = NUM2LONG(cndNewConditions, t[1]);
                }
            }
        }

        /// <summary>
        /// Converts the old numbers to new character strings.
        /// </summary>
        /// <param name="cndNewConditions">The conditions object</param>
        /// <param name="p_strNums">The NUM flags string</param>
        /// <returns>The converted string</returns>
        private static string NUM2LONG(AffixConditions cndNewConditions, string p_strNums)
        {
            // Only text with exactly one slash is converted. Numbers are split on commas or
            // whitespace, and numbers without a code are dropped. Example: with 12 as "00" and 7
            // as "10", "es/12,7" becomes "es/0010".
            string strReturn = p_strNums;
            string[] rstrRest = p_strNums.Split('/');
            if (rstrRest.Length == 2)
            {
                strReturn = "";
                MatchCollection matchCollection = regNUM2LONG.Matches(rstrRest[1]);
                for (int j = 0; j < matchCollection.Count; j++)
                {
                    Match match = matchCollection[j];
                    int index = Helper.GetIndex(cndNewConditions.m_rstrAffixCharactersFromAF, match.Value);
                    if (index != -1)
                    {
                        strReturn = strReturn + cndNewConditions.m_rstrAffFlags[index];
                    }
                }
                strReturn = rstrRest[0] + "/" + strReturn;
            }
            return strReturn;
        }

        /// <summary>
        /// Increases the first character used in numbering
        /// </summary>
        /// <param name="cndNewConditions">The conditions object</param>
        /// <returns>Whether the second character has to be increased</returns>
        private static bool IncreaseNUMCharacter(AffixConditions cndNewConditions)
        {
            // The first code character runs through '0'..'9', 'A'..'Z', 'a'..'z', then 0xC0 up to
            // 0x24F. After 0x24F it wraps to 48, which is '0', and returns true so the second
            // character advances. Example: '9' is followed by 'A', and 'z' by 0xC0.
            if (m_iNUMKeyIndex0 == '9')
            {
                m_iNUMKeyIndex0 = (int)'A';
            }
            else if (m_iNUMKeyIndex0 == 'Z')
            {
                m_iNUMKeyIndex0 = (int)'a';
            }
            else if (m_iNUMKeyIndex0 == 'z')
            {
                m_iNUMKeyIndex0 = 0xc0;
            }
            else
            {
                if (m_iNUMKeyIndex0 == 0x24f)
                {
                    m_iNUMKeyIndex0 = 48;
                    return true;
                }
                m_iNUMKeyIndex0++;
            }
            return false;
        }

        /// <summary>
        /// Advances the second code character through the same sequence whenever the first one
        /// wrapped.
        /// </summary>
        private static void IncreaseNUMCharacter(bool p_bIncrease)
        {
            if (p_bIncrease)
            {
                if (m_iNUMKeyIndex1 == '9')
                {
                    m_iNUMKeyIndex1 = (int)'A';
                }
                else if (m_iNUMKeyIndex1 == 'Z')
                {
                    m_iNUMKeyIndex1 = (int)'a';
                }
                else if (m_iNUMKeyIndex1 == 'z')
                {
                    m_iNUMKeyIndex1 = 0xc0;
                }
                else
                {
                    if (m_iNUMKeyIndex0 == 0x24f)
                    {
                        throw new ArgumentException("Error_01");
                    }
                    m_iNUMKeyIndex1++;
                }
            }
        }

        /// <summary>
        /// Searches for the flags metric in the AFF-File
        /// </summary>
        /// <param name="cndNewConditions">The conditions of the dictionary</param>
        /// <param name="lines">The lines of the AFF file to search in</param>
        private static void SearchFlag(AffixConditions cndNewConditions, string[] lines)
        {
            // Every line starting with "AF", including the count line, adds its second token to
            // the alias list, and AF mode turns on. Only the first FLAG line counts, since the
            // mode then leaves Char. A FLAG or AF line without a second token throws.
            foreach (string s in lines)
            {
                if (s.StartsWith("AF"))
                {
                    var mc = rgxRegexB.Matches(s);
                    cndNewConditions.m_rAFFlags = Helper.AddNewString(cndNewConditions.m_rAFFlags, mc[1].Value);
                    cndNewConditions.m_bUseFlagAF = true;
                }
                else if (cndNewConditions.m_eFlagMode == FlagMode.Char && s.StartsWith("FLAG"))
                {
                    var mc = rgxRegexB.Matches(s);
                    if (mc[1].Value == "long")
                    {
                        cndNewConditions.m_eFlagMode = FlagMode.Long;
                    }
                    else if (mc[1].Value == "num")
                    {
                        cndNewConditions.m_eFlagMode = FlagMode.Num;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the number in the flags to the string from the AF lines.
        /// </summary>
        /// <param name="cndNewConditions">The conditions to handle</param>
        /// <param name="p_strLine">The trimmed line with the NUM rest</param>
        /// <returns>The converted string</returns>
        private static string AF2Affix(AffixConditions cndNewConditions, string p_strLine)
        {
            // "word/3 st:x" becomes "word/" followed by alias entry 3, since only the first token
            // after the slash is used. A line with no slash but several tokens is cut to its first
            // token. A non-numeric alias throws FormatException.
            string strReturn = p_strLine;
            string[] mcReturn = p_strLine.Split('/');
            if (mcReturn.Length == 2)
            {
                MatchCollection matchCollection = regAF2Affix.Matches(mcReturn[1]);
                strReturn = mcReturn[0] + "/" + cndNewConditions.m_rAFFlags[Convert.ToInt32(matchCollection[0].Value)];
            }
            else
            {
                MatchCollection matchCollection = regAF2Affix.Matches(strReturn);
                if (matchCollection.Count > 1)
                {
                    strReturn = matchCollection[0].Value;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Replace all "bad" characters with the appropriate characters
        /// </summary>
        /// <param name="line">The line to replace the characters in</param>
        /// <param name="m_bIsSlovakian">Whether the dictionary is slovakian</param>
        /// <returns>The parsed line</returns>
        private static string ReplaceBadCharacter(string line, bool m_bIsSlovakian)
        {
            // For Slovak, a line containing "č" (except TRY and REP lines) has it substituted
            // either in an "SFX č" header or in the flag text after the slash. For other
            // languages, "(", ")" and "*" are replaced by other characters. CreateConditions and
            // AddOpenOfficeDictionaryWord both apply this, so affix and word-list flags stay
            // alike.
            string strReturn = line;
            if (m_bIsSlovakian)
            {
                if (line.Contains("č") && !line.StartsWith("TRY") && !line.StartsWith("REP"))
                {
                    string[] rstrRest = line.Split('/');
                    if (rstrRest.Length == 1)
                    {
                        if (line.StartsWith("SFX č"))
                        {
                            strReturn = line.Replace("SFX č", "SFX Ä");
                        }
                    }
                    else if (rstrRest[1].Contains("č"))
                    {
                        strReturn = rstrRest[0] + "/" + rstrRest[1].Replace("č", "Ä");
                    }
                }
            }
            else
            {
                strReturn = line.Replace("(", "~");
                strReturn = strReturn.Replace(")", "ß");
                strReturn = strReturn.Replace("*", "Ö");
            }
            return strReturn;
        }

        /// <summary>
        /// Gets the sufix of the given flags
        /// </summary>
        /// <param name="p_cndConditions">The conditions of the dictionary</param>
        /// <param name="p_strSuffix">The flag</param>
        /// <returns>Null if no suffix is exists</returns>
        private static Affix GetSuffix(AffixConditions p_cndConditions, string p_strSuffix)
        {
            // The lookup table rejects most unknown flags without a scan. In Long mode both
            // characters must be recorded before the list is searched, and the flag must have at
            // least two characters. In other modes the whole string is compared.
            if (m_rbSuffixes0[p_strSuffix[0]])
            {
                if (p_cndConditions.m_eFlagMode == FlagMode.Long)
                {
                    if (m_rbSuffixes1[p_strSuffix[1]])
                    {
                        foreach (Affix sfxSuffix in p_cndConditions.m_rafxSuffixes)
                        {
                            if (((sfxSuffix.m_eFlag[0] == p_strSuffix[0]) && (sfxSuffix.m_eFlag[1] == p_strSuffix[1])))
                            {
                                return sfxSuffix;
                            }
                        }
                        return null;
                    }
                    return null;
                }
                foreach (Affix strReturn in p_cndConditions.m_rafxSuffixes)
                {
                    if (strReturn.m_eFlag == p_strSuffix)
                    {
                        return strReturn;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the prefix of the given flags
        /// </summary>
        /// <param name="p_cndConditions">The conditions of the dictionary</param>
        /// <param name="p_strPrefix">The flag</param>
        /// <returns>Null if no prefix is exists</returns>
        private static Affix GetPrefix(AffixConditions p_cndConditions, string p_strPrefix)
        {
            // Prefix counterpart of GetSuffix, using the prefix lookup tables and the prefix list.
            if (m_rbPrefixes0[p_strPrefix[0]])
            {
                if (p_cndConditions.m_eFlagMode == FlagMode.Long)
                {
                    if (m_rbPrefixes1[p_strPrefix[1]])
                    {
                        foreach (Affix pfxPrefix in p_cndConditions.m_rafxPrefixes)
                        {
                            if (((pfxPrefix.m_eFlag[0] == p_strPrefix[0]) && (pfxPrefix.m_eFlag[1] == p_strPrefix[1])))
                            {
                                return pfxPrefix;
                            }
                        }
                        return null;
                    }
                    return null;
                }
                foreach (Affix strReturn in p_cndConditions.m_rafxPrefixes)
                {
                    if (strReturn.m_eFlag == p_strPrefix)
                    {
                        return strReturn;
                    }
                }
            }
            return null;
        }

        // Regex to search in the lines for useful stuff
        private static Regex rgxRegexB = new Regex(@"[^\s#]+");
        /// <summary>
        /// Matches a line's text up to its first '#', giving an empty result for comment lines.
        /// </summary>
        private static Regex rgxRegex = new Regex(@"^[^#]+");
        private static Regex m_regRegex = new Regex(@"\w+");
        /// <summary>
        /// Splits NUM flag lists on commas and whitespace.
        /// </summary>
        private static Regex regNUM2LONG = new Regex(@"[^,\s]+");
        /// <summary>
        /// Splits on whitespace, so AF2Affix uses only the first token after the slash.
        /// </summary>
        private static Regex regAF2Affix = new Regex(@"[^\s]+");

        /// <summary>
        /// Both counters are static, so they persist between parses until CreateConditions resets
        /// them.
        /// </summary>
        private static int m_iNUMKeyIndex0 = Convert.ToInt32('0');	/* Condition: Starting character, that is increased every time a new condition is added */
        private static int m_iNUMKeyIndex1 = Convert.ToInt32('0');	/* Condition: Second starting character, that is taken when a new "number" affix occurres */
        /// <summary>
        /// 592 is 0x250, enough for every code up to 0x24F, the top of the NUM code range. These
        /// tables are static and are never cleared, so an entry set by an earlier dictionary stays
        /// true and only leads to a list scan that finds nothing.
        /// </summary>
        private static bool[] m_rbSuffixes0 = new bool[592];	/* Speed-Index: SFX.eFlags[0]==false-->no suffix has it in its eFlag; true --> there are eFlags beginning with this character */
        private static bool[] m_rbSuffixes1 = new bool[592];	/* Speed-Index: SFX.eFlags[1]==false-->no suffix has [X]Y in its eFlag; true --> there are eFlags beginning [X]Y */
        private static bool[] m_rbPrefixes0 = new bool[592];	/* Speed-Index: PFX.eFlags[0]==false-->no prefix has it in its eFlag; true --> there are eFlags beginning with this character */
        private static bool[] m_rbPrefixes1 = new bool[592];	/* Speed-Index: PFX.eFlags[1]==false-->no prefix has [X]Y in its eFlag; true --> there are eFlags beginning [X]Y */

        #endregion
    }
}
