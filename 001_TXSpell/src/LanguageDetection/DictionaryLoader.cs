/*
 * Moves a dictionary's pending load work into its trie, either in one call or one step at a time
 * from a BackgroundWorker that can be cancelled. For an OpenOfficeDictionary, each step follows
 * the first-child chain of m_rndRoot down to a node with no children, adds any lines that node's
 * table points to, and removes that branch; work ends when m_rndRoot becomes null. For a
 * UserDictionary, each step adds the line at index and advances index, and the line array is
 * released once all lines are consumed. Because progress lives in the dictionary itself, a
 * cancelled run resumes where it stopped, and m_bTrieCreated makes later calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvoZo.Proofing;
using System.ComponentModel;

namespace LanguageDetection
{
    internal class DictionaryLoader
    {
        /// <summary>
        /// Exactly one of these two fields is set by the constructor; m_bIsUserDictUsed records
        /// which one, and the methods below use it or the called method to pick a branch.
        /// </summary>
        private OpenOfficeDictionary m_dictionary = null;
        private UserDictionary m_dictionaryUser = null;
        private bool m_bIsUserDictUsed = false;

	    /// <summary>
	    /// Any type other than the two handled ones throws, so a built loader always holds one
	    /// usable dictionary.
	    /// </summary>
	    internal DictionaryLoader(Dictionary dictionary)
	    {
            if (dictionary is OpenOfficeDictionary)
            {
                m_dictionary = dictionary as OpenOfficeDictionary;
            }
            else if (dictionary is UserDictionary)
            {
                m_bIsUserDictUsed = true;
                m_dictionaryUser = dictionary as UserDictionary;
            }
            else
            {
                throw new NotSupportedException("Dictionary type is not supported");
            }
	    }

        /// <summary>
        /// True runs the user-line loop in SimpleCreate; false runs the branch-removal loop for the
        /// OpenOffice dictionary.
        /// </summary>
        internal void BuildTrie(bool cancelableOperation)
        {
            if(cancelableOperation == true)
                SimpleCreate();
            else
                DoCreateDictionary();
        }
        /// <summary>
        /// Cancellation is checked before every single step, so a cancel returns without setting
        /// m_bTrieCreated and leaves m_rndRoot or index partly consumed for the next call to
        /// continue.
        /// </summary>
        internal void BuildTrieInBackground(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (!m_bIsUserDictUsed)
            {
                if (!m_dictionary.m_bTrieCreated)
                {
                    while (m_dictionary.m_rndRoot != null)
                    {
                        // abort operation if cancel was pressed
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            return;
                        }
                        DoWorkOO();
                    }
                }
                m_dictionary.m_bTrieCreated = true;
            }
            else
            {
                if (m_dictionaryUser.m_bTrieCreated == false && m_dictionaryUser.m_rstrDicLines != null)
                {
                    while (m_dictionaryUser.index < m_dictionaryUser.m_rstrDicLines.Length)
                    {
                        // abort operation if cancel was pressed
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            return;
                        }
                        DoWorkUser();
                    }
                    // Both line storages are dropped only after the last line is added; returning
                    // on cancel keeps them for resuming.
                    m_dictionaryUser.m_rstrDicLines = null;
                    m_dictionaryUser.m_rstrDicLinesLengths.Clear();
                }
                m_dictionaryUser.m_bTrieCreated = true;
            }
        }

        #region "Private" methods

        private void DoCreateDictionary()
        {
            if (m_dictionary.m_bTrieCreated == false)
            {
                while (m_dictionary.m_rndRoot != null)
                {
                    DoWorkOO();
                }
                m_dictionary.m_bTrieCreated = true;
            }
        }

        /// <summary>
        /// One unit of OpenOffice work: strip the deepest first branch, then drop the root's first
        /// child if nothing is left under it. Example: children [a, b, c] with a emptied become [b,
        /// c]; when the last child empties, m_rndRoot becomes null and the loops stop.
        /// </summary>
        private void DoWorkOO()
        {
            this.RemoveLastChild(m_dictionary.m_rndRoot, "");
            // remove last child
            if ((m_dictionary.m_rndRoot.m_rndChildren[0].m_rndChildren == null) || (m_dictionary.m_rndRoot.m_rndChildren[0].m_rndChildren.Length == 0))
            {
                if (m_dictionary.m_rndRoot.m_rndChildren.Length >= 2)
                {
                    Node[] newNodes = new Node[m_dictionary.m_rndRoot.m_rndChildren.Length - 1];
                    for (int i = 1; i < m_dictionary.m_rndRoot.m_rndChildren.Length; i++)
                    {
                        newNodes[i - 1] = m_dictionary.m_rndRoot.m_rndChildren[i];
                    }
                    m_dictionary.m_rndRoot.m_rndChildren = newNodes;
                }
                else m_dictionary.m_rndRoot = null;
            }
        }
        /// <summary>
        /// Adds exactly one line per call, so callers can check for cancellation between lines.
        /// </summary>
        private void DoWorkUser()
        {
            string strLine = m_dictionaryUser.m_rstrDicLines[m_dictionaryUser.index];
            m_dictionaryUser.AddString(strLine);
            m_dictionaryUser.index++;
        }

        /// <summary>
        /// Same as the user branch of BuildTrieInBackground, but without cancellation checks, and
        /// m_bTrieCreated is set only when the loop actually ran.
        /// </summary>
        private void SimpleCreate()
        {
            if (m_dictionaryUser.m_bTrieCreated == false && m_dictionaryUser.m_rstrDicLines != null)
            {
                while (m_dictionaryUser.index < m_dictionaryUser.m_rstrDicLines.Length)
                {
                    DoWorkUser();
                }
                m_dictionaryUser.m_rstrDicLines = null;
                m_dictionaryUser.m_rstrDicLinesLengths.Clear();
                m_dictionaryUser.m_bTrieCreated = true;
            }
        }  
        private void GetCombinedWord(int[][] chars, OpenOfficeDictionary dictionary)
        {
            string[] strings = dictionary.m_dicLines;
            int totalLength = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                totalLength += chars[i][1];
            }
            string[] combined = new string[totalLength];
            int combinedIndex = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                int currentLength = chars[i][1];
                Array.Copy(strings, (chars[i][0]), combined, combinedIndex, currentLength);
                combinedIndex += currentLength;
            }
            foreach (string s in combined)
            {
                Parser.AddOpenOfficeDictionaryWord(dictionary, s, -1, false);
            }
        }
        /// <summary>
        /// Recurses down child 0 at every level, appending each node's m_cKey, so a chain c, a, t
        /// yields "cat" as the word for the reached node.
        /// </summary>
        private void RemoveLastChild(TrieRoot rndParent, string word)
        {
            if (rndParent.m_rndChildren != null)
            {
                TrieRoot currentNode = (TrieRoot)rndParent.m_rndChildren[0];
                word += currentNode.m_cKey.ToString();
                this.RemoveLastChild(currentNode, word);

            }
            else
            {
                // Only a TrieTableNode carries line ranges; other end nodes just have their branch
                // removed.
                int[][] chars = rndParent is TrieTableNode ? ((TrieTableNode)rndParent).Table : null;
                if (chars != null)
                {
                    this.GetCombinedWord(chars, m_dictionary);
                }
                // remove branch from m_rndRoot
                Helper.RemoveLoadedBranch(m_dictionary.m_rndRoot, word);
            }
        }       
        #endregion "Private" methods
    }
}
