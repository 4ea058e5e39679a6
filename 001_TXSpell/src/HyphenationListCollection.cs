/*
 * Holds the owner's hyphenation lists and also acts as its own enumerator through one shared
 * cursor. Add keeps each list instance only once and moves relative pattern paths into the owner's
 * lists folder.
 */
using System;
using System.IO;

namespace NorvoZo.Proofing
{
    public sealed class HyphenationListCollection : System.Collections.CollectionBase, System.Collections.IEnumerable, System.Collections.IEnumerator
    {
        internal TXSpell owner;

        /// <summary>
        /// Cursor of the built-in enumerator; -1 is before the first item, so the first MoveNext
        /// lands on index 0.
        /// </summary>
        private int position = -1;

        internal HyphenationListCollection()
        {
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public bool MoveNext()
        {
            this.position++;
            return this.position < base.List.Count;
        }

        public void Reset()
        {
            this.position = -1;
        }

        public object Current
        {
            get
            {
                object result;
                try
                {
                    result = base.List[this.position];
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Reading before MoveNext or past the end is reported as the enumerator error
                    // IEnumerator callers expect.
                    throw new System.InvalidOperationException();
                }
                return result;
            }
        }

        public HyphenationList this[int number]
        {
            get
            {
                return (HyphenationList)base.List[number];
            }
        }

        /// <summary>Adds a hyphenation list; a list that is already held is not added again.
        /// A list made from a bare file name gets its pattern file from the hyphenation lists folder.</summary>
        public int Add(HyphenationList c)
        {
            // HyphenationList does not override Equals, so only the same instance matches, and
            // adding it again returns its existing index.
            if (this.ContainsList(c))
            {
                return base.List.IndexOf(c);
            }
            // A relative path keeps only its file name, joined to the owner's folder:
            // "sub/hyph_de_DE.dic" becomes folder + "hyph_de_DE.dic".
            if (!Path.IsPathRooted(c.patternFilePath) && this.owner != null)
            {
                c.patternFilePath = this.owner.HyphenationListsDirectoryFullPath + c.Name;
            }
            return base.List.Add(c);
        }

        internal bool ContainsList(HyphenationList list)
        {
            return base.List.Contains(list);
        }

        internal HyphenationList GetItem(string fileName)
        {
            foreach (object obj in this.InnerList)
            {
                HyphenationList hyphenationList = (HyphenationList)obj;
                // Exact, case-sensitive name match; the first one wins.
                if (hyphenationList.Name == fileName)
                {
                    return hyphenationList;
                }
            }
            return null;
        }
    }
}
