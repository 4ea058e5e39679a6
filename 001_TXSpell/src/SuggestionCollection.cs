/*
 * A typed list of Suggestion objects built on CollectionBase that is also its own enumerator,
 * keeping one position cursor shared by every caller of MoveNext and Current. AddUnique drops
 * items that compare equal through CompareTo, AddRange appends without that check, and Sort orders
 * items using the same CompareTo.
 */
using System;

namespace NorvoZo.Proofing
{
    public sealed class SuggestionCollection : System.Collections.CollectionBase, System.Collections.IEnumerable, System.Collections.IEnumerator
    {
        internal SuggestionCollection()
        {
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Hands back the base class enumerator over the inner list, so foreach never moves
            // this object's own cursor.
            return this.GetEnumerator();
        }

        /// <summary>
        /// Starts before the first item so the first MoveNext lands on index 0.
        /// </summary>
        private int position = -1;

        public bool MoveNext()
        {
            this.position++;
            // With three items, calls return true at 0, 1 and 2, then false at 3.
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
                    // Reading before MoveNext or past the end gives InvalidOperationException
                    // instead.
                    throw new System.InvalidOperationException();
                }
                return result;
            }
        }

        public Suggestion this[int number]
        {
            get
            {
                return (Suggestion)base.List[number];
            }
        }

        internal int AddUnique(Suggestion item)
        {
            foreach (object obj in this.InnerList)
            {
                Suggestion suggestion = (Suggestion)obj;
                // Linear scan, so each add compares against every stored item.
                if (suggestion.CompareTo(item) == 0)
                {
                    // Signals that nothing was added.
                    return -1;
                }
            }
            return base.List.Add(item);
        }

        internal void AddRange(SuggestionCollection suggestions)
        {
            for (int i = 0; i < suggestions.Count; i++)
            {
                base.List.Add(suggestions[i]);
            }
        }

        internal void Remove(Suggestion suggestion)
        {
            // Contains matches through Equals, not CompareTo as AddUnique does.
            if (base.List.Contains(suggestion))
            {
                base.List.Remove(suggestion);
                return;
            }
            throw new NullReferenceException();
        }

        internal void Sort()
        {
            SuggestionCollection.SuggestionComparer iComparer = new SuggestionCollection.SuggestionComparer();
            // Ascending by CompareTo; the underlying sort is not stable for equal items.
            this.InnerList.Sort(iComparer);
        }

        private class SuggestionComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                return ((Suggestion)x).CompareTo((Suggestion)y);
            }

            public SuggestionComparer()
            {
            }
        }
    }
}
