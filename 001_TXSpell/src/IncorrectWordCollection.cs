/*
 * Holds the misspelled words found in a text, in order, and keeps each word's stored index and
 * start offset in step as words are inserted, removed or rewritten. The internal mutators renumber
 * the words after the change point, and the text replacements also shift later start offsets by
 * the length difference. The class also acts as its own enumerator through a cursor field, while
 * foreach uses the base list enumerator.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Resources;

namespace NorvoZo.Proofing
{
    public sealed class IncorrectWordCollection : CollectionBase, IEnumerable, IEnumerator
    {
        /// <summary>
        /// Cursor for MoveNext and Current; -1 means before the first word, so the first MoveNext
        /// moves it to index 0.
        /// </summary>
        private Int32 m_iPosition = -1;
        private ResourceManager m_rmResources = new ResourceManager(typeof(TXSpell));

        #region IEnumerator
        public object Current
        {
            get
            {
                // An invalid cursor, before the first MoveNext or past the end, is reported as
                // InvalidOperationException instead of an index error.
                try
                {
                    return (List[m_iPosition]);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public IncorrectWord this[Int32 number]
        {
            get
            {
                return ((IncorrectWord)List[number]);
            }
        }

        /// <summary>
        /// Calls the CollectionBase enumerator, so foreach neither reads nor moves m_iPosition.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public Boolean MoveNext()
        {
            m_iPosition++;
            return (m_iPosition < List.Count);
        }

        public void Reset()
        {
            m_iPosition = -1;
        }
        #endregion

        internal Int32 Add(IncorrectWord word)
        {
            return (List.Add(word));
        }

        internal Boolean ContainsWord(IncorrectWord word)
        {
            try
            {
                // Checks only the slot named by the word's stored index; a stale index, a null
                // word or an out-of-range slot gives false.
                if (word == (List[word.Index] as IncorrectWord))
                    return (true);
                else
                    return (false);
            }
            catch
            {
                return (false);
            }
        }

        internal void InsertAt(Int32 index, IncorrectWord word)
        {
            word.m_iIndex = index;
            List.Insert(index, word);

            // Words after the insertion point moved up one slot, so their stored indices are
            // rewritten.
            for (Int32 i = word.m_iIndex + 1; i < List.Count; i++)
                ((IncorrectWord)List[i]).m_iIndex = i;
        }

        public void RemoveAt(Int32 index)
        {
            throw new NotSupportedException();
        }

        internal IncorrectWord RemoveWord(IncorrectWord word)
        {
            try
            {
                // A failed removal, such as a word not in the list, is rethrown as
                // ArgumentException with a resource message.
                List.Remove(word);
            }
            catch
            {
                throw new ArgumentException(m_rmResources.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
            }

            // After removal the following word sits at the removed word's old index, so
            // renumbering starts there.
            for (Int32 i = word.m_iIndex; i < List.Count; i++)
                ((IncorrectWord)List[i]).m_iIndex = i;

            return (word);
        }

        internal Int32 ReplaceWordText(IncorrectWord word, String newText)
        {
            // Positive when the new text is shorter: "colour" (6) replaced by "color" (5) gives 1,
            // and every later start moves back by 1.
            Int32 i = word.m_strText.Length - newText.Length;

            try
            {
                List.Remove(word);
            }
            catch
            {
                throw new ArgumentException(m_rmResources.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
            }

            for (Int32 n = word.m_iIndex; n < List.Count; n++)
            {
                ((IncorrectWord)List[n]).m_iIndex = n;
                ((IncorrectWord)List[n]).m_iStart -= i;
            }

            word.m_strText = newText;
            word.m_iLength = newText.Length;

            return (i);
        }

        internal Int32 ReplaceTextIfPresent(IncorrectWord word, String newText)
        {
            if (List.Contains(word))
            {
                Int32 i = word.m_strText.Length - newText.Length;

                // The word stays in the list, so only the words after it are shifted and no index
                // changes.
                for (Int32 n = word.m_iIndex + 1; n < List.Count; n++)
                    ((IncorrectWord)List[n]).m_iStart -= i;

                word.m_strText = newText;
                word.m_iLength = newText.Length;

                return (i);
            }

            throw new ArgumentException(m_rmResources.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
        }

        internal IncorrectWordCollection()
            : base()
        {
        }

        internal void SetCulture(CultureInfo culture)
        {
            Int32 i = 0;

            // Renumbers every word from zero while setting its culture.
            foreach (IncorrectWord It in List)
            {
                It.m_iIndex = i;
                It.m_ciLanguage = culture;

                i++;
            }
        }
    }
}
