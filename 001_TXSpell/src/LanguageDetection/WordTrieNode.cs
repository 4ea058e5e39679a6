using System;

#pragma warning disable CS0419

namespace LanguageDetection
{
    /// <summary>
    /// Because the type is Serializable, its private field names and types are part of any
    /// binary-serialized trie, so renaming them breaks stored data.
    /// </summary>
    [Serializable]
    internal class WordTrieNode
    {
        private char key;

        /// <summary>
        /// Initializes a new instance of the WordTrieNode class
        /// </summary>
        internal WordTrieNode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the WordTrieNode class
        /// </summary>
        /// <param name="letter">Letter of the node</param>
        internal WordTrieNode(char letter)
        {
            this.key = letter;
        }


        private bool isEnd;

        /// <summary>
        /// Children and Items start as empty arrays, so an unfilled node can be iterated without a
        /// null check; the setters still accept null.
        /// </summary>
        private WordTrieNode[] children = new WordTrieNode[0];

        /// <summary>
        /// Gets and sets the nodes of this node
        /// </summary>
        public WordTrieNode[] Children
        {
            get { return children; }
            set { this.children = value; }
        }

        private LanguageEntry[] items = new LanguageEntry[0];

        /// <summary>
        /// Gets or sets the entries of this node
        /// </summary>
        public LanguageEntry[] Items
        {
            get { return items; }
            set { this.items = value; }
        }


        /// <summary>
        /// Gets or sets a value that specifies whether this node is a word end
        /// </summary>
        public bool IsEnd
        {
            get { return this.isEnd; }
            set { this.isEnd = value; }
        }

        /// <summary>
        /// Gets or sets the letter of this node
        /// </summary>
        public char Key
        {
            get { return key; }
            set { this.key = value; }
        }
    }
}
