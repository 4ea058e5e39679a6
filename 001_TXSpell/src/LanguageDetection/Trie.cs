/*
 * Declares the node types of a trie: a shared base holding a key character, a length, a parent
 * link and a child array, plus subclasses for terminal, value, branch, child-group, root and table
 * nodes. These types hold only data and have no methods.
 */
using System;
using System.Resources;

namespace NorvoZo.Proofing
{
    internal abstract class Node
    {
		internal Char m_cKey;
		internal Int32 m_iLength;

		internal Node m_ndParent;
		internal Node[] m_rndChildren;
    }
}

namespace LanguageDetection
{
    internal class TrieTerminal : NorvoZo.Proofing.Node
    {
		internal Boolean IsWord;
		internal Boolean IsTerminal;
    }

    internal class TrieValueNode : TrieTerminal
    {
		internal ConditionsPair[] Edges;
		internal Object[] Values;
		internal Int32[] Indices;
    }

    internal class TrieBranch : NorvoZo.Proofing.Node
    {
    }

    internal class TrieChildrenNode : TrieBranch
    {
		internal AffixGroup[] Children = new AffixGroup[0];
    }

    internal class TrieRoot : NorvoZo.Proofing.Node
    {
    }

    internal class TrieTableNode : TrieRoot
    {
		internal Int32[][] Table;
		internal Int32 Size;
    }
}
