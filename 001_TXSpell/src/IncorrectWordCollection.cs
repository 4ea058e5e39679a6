using System;
using System.Globalization;
using System.Collections;
using System.Resources;

namespace NorvoZo.Proofing
{
    public sealed class IncorrectWordCollection : CollectionBase, IEnumerable, IEnumerator
    {
        private Int32 m_iPosition = -1;
        private ResourceManager m_rmResources = new ResourceManager(typeof(TXSpell));

        #region IEnumerator
        public object Current
        {
            get
            {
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

        internal Int32 Add(IncorrectWord c)
        {
            return (List.Add(c));
        }

        internal Boolean ContainsWord(IncorrectWord c)
        {
            try
            {
                if (c == (List[c.Index] as IncorrectWord))
                    return (true);
                else
                    return (false);
            }
            catch
            {
                return (false);
            }
        }

        internal void InsertAt(Int32 c, IncorrectWord e)
        {
            e.m_iIndex = c;
            List.Insert(c, e);

            for (Int32 i = e.m_iIndex + 1; i < List.Count; i++)
                ((IncorrectWord)List[i]).m_iIndex = i;
        }

        public void RemoveAt(Int32 index)
        {
            throw new NotSupportedException();
        }

        internal IncorrectWord RemoveWord(IncorrectWord c)
        {
            try
            {
                List.Remove(c);
            }
            catch
            {
                throw new ArgumentException(m_rmResources.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
            }

            for (Int32 i = c.m_iIndex; i < List.Count; i++)
                ((IncorrectWord)List[i]).m_iIndex = i;

            return (c);
        }

        internal Int32 ReplaceWordText(IncorrectWord c, String e)
        {
            Int32 i = c.m_strText.Length - e.Length;

            try
            {
                List.Remove(c);
            }
            catch
            {
                throw new ArgumentException(m_rmResources.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
            }

            for (Int32 n = c.m_iIndex; n < List.Count; n++)
            {
                ((IncorrectWord)List[n]).m_iIndex = n;
                ((IncorrectWord)List[n]).m_iStart -= i;
            }

            c.m_strText = e;
            c.m_iLength = e.Length;

            return (i);
        }

        internal Int32 ReplaceTextIfPresent(IncorrectWord c, String e)
        {
            if (List.Contains(c))
            {
                Int32 i = c.m_strText.Length - e.Length;

                for (Int32 n = c.m_iIndex + 1; n < List.Count; n++)
                    ((IncorrectWord)List[n]).m_iStart -= i;

                c.m_strText = e;
                c.m_iLength = e.Length;

                return (i);
            }

            throw new ArgumentException(m_rmResources.GetString("ERR_INCORRECTWORD_NOT_FOUND"));
        }

        internal IncorrectWordCollection()
            : base()
        {
        }

        internal void SetCulture(CultureInfo c)
        {
            Int32 i = 0;

            foreach (IncorrectWord It in List)
            {
                It.m_iIndex = i;
                It.m_ciLanguage = c;

                i++;
            }
        }
    }
}
