/*
 * Holds the language scopes found in a text and answers lookups by text position and by language;
 * GetItem expects the scopes to be ordered by start. The internal constructor merges a
 * left-to-right list and a right-to-left list into one, ordered by start position. It fills scopes
 * that have no language from the last language seen for the same script type, then joins
 * neighbouring scopes that share a language. InternalAddPredefined either extends the last scope
 * or appends through AppendScope, which numbers the scope with its list index. It also records
 * per-script defaults in m_adefDefaultLanguages, which SetMostUsedCulture reads. MoveNext, Reset
 * and Current share one cursor stored in the collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LanguageDetection;
using NorvoZo.Proofing;

namespace NorvoZo.Proofing
{
    /// <summary>
    /// This class represents the LanguageScopeCollection class.
    /// </summary>
    public sealed class LanguageScopeCollection : System.Collections.CollectionBase, System.Collections.IEnumerable, System.Collections.IEnumerator
    {
        #region Constructors

        internal LanguageScopeCollection()
        {
        }

        internal LanguageScopeCollection(LanguageScopeCollection p_lscLeftToRight, LanguageScopeCollection p_lscRightToLeft)
        {
            this.Clear();

            // Per-script defaults start empty for each merge.
            this.m_adefDefaultLanguages = new LanguageEntry[8];

            int rtlIndex = 0;
            // prevCulture starts as en-US, but InternalAddPredefined only extends when a last
            // scope exists, so the first scope is always appended.
            CultureInfo prevCulture = new CultureInfo("en-US"); // default culture
            ElementKind prev = ElementKind.Code163;

            // merge the collections based on the text position
            for (int i = 0; i < p_lscLeftToRight.Count; i++)
            {
                int ltrStart = p_lscLeftToRight[i].Start;
                int ltrLength = p_lscLeftToRight[i].Length;
                  
                for (int j = rtlIndex; j < p_lscRightToLeft.Count; j++)
                {
                    int rtlStart = p_lscRightToLeft[j].Start;
                    int rtlLength = p_lscRightToLeft[j].Length;

                    if (rtlStart >= ltrStart)
                        break;

                    // Zero-length RTL scopes met here are dropped but still advance rtlIndex.
                    if (rtlLength > 0)
                    {
                        this.SetMostUsedCulture(p_lscRightToLeft, j);

                        prevCulture = this.InternalAddPredefined(prevCulture, prev, p_lscRightToLeft[j]);
                        prev = ElementKind.Code1;
                    }

                    rtlIndex++;
                }

                // A zero-length LTR scope is kept only if it is the last one and every RTL scope
                // has been used, so a text that ends in an empty scope still has a scope at its
                // end.
                if (ltrLength > 0 || (ltrLength == 0 && i == p_lscLeftToRight.Count - 1 && rtlIndex == p_lscRightToLeft.Count))
                {
                    this.SetMostUsedCulture(p_lscLeftToRight, i);

                    prevCulture = this.InternalAddPredefined(prevCulture, prev, p_lscLeftToRight[i]);
                    prev = ElementKind.Code0;
                }
            }

            for (int j = rtlIndex; j < p_lscRightToLeft.Count; j++)
            {
                int rtlLength = p_lscRightToLeft[j].Length;

                // RTL scopes left over start at or after the last LTR scope; as above, only a
                // final zero-length one is kept.
                if (rtlLength > 0 || (rtlLength == 0 && j == p_lscRightToLeft.Count - 1))
                {
                    this.SetMostUsedCulture(p_lscRightToLeft, j);

                    prevCulture = this.InternalAddPredefined(prevCulture, prev, p_lscRightToLeft[j]);
                    prev = ElementKind.Code1;
                }
            }

            // joined counts the removed scopes, so each later scope's Index is shifted down to its
            // new list position.
            int joined = 0;
            int count = this.InnerList.Count;
            for (int i = 0; i < count; i++)
            {
                LanguageScope scope = (LanguageScope)this.InnerList[i];
                scope.Index -= joined;

                // A scope still without a language is given a MostUsedLanguage computed by
                // Helper.GetNextLanguageByType from this collection and the scope's index.
                if (scope.Language == null)
                    scope.MostUsedLanguage = Helper.GetNextLanguageByType(scope, this, scope.WordCharCount, scope.Index);

                // join adjacent scopes with identical language
                if (i > 0)
                {
                    LanguageScope predecessor = (LanguageScope)this.InnerList[i - 1];

                    // Two scopes join when their languages are the same reference (both null
                    // included) or have equal LCIDs. After RemoveAt, i is stepped back so the next
                    // scope, now at index i, is compared with the enlarged predecessor, which lets
                    // runs of three or more collapse into one.
                    if (predecessor.Language == scope.Language ||
                        (predecessor.Language != null && scope.Language != null && 
                            predecessor.Language.LCID == scope.Language.LCID))
                    {
                        predecessor.Length += scope.Length;
                        this.InnerList.RemoveAt(i);
                        scope = predecessor;

                        count--;
                        i--;
                        joined++;
                    }
                }
            }
        }

        #endregion

        #region Indexer

        /// <summary>
        /// Gets the LanguageScope at the specified index.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public LanguageScope this[int number]
        {
            get
            {
                return (LanguageScope)this.List[number];
            }
        }

        #endregion

        #region IEnumerable

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Inside an explicit implementation, this.GetEnumerator() binds to the inherited
            // CollectionBase.GetEnumerator, so foreach walks the inner list and leaves m_iPosition
            // untouched.
            return this.GetEnumerator();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the LanguageScope at the specified text position.
        /// </summary>
        /// <param name="textPosition">Zero-based position in the text.</param>
        /// <returns>LanguageScope at the specified position or <b>null</b> if the position is out of range.</returns>
        public LanguageScope GetItem(int textPosition)
        {
            // The walk stops with null at the first scope that starts after the position, so a
            // position in a gap between scopes finds nothing. A position equal to the end of the
            // last scope returns that scope; for scopes [0,5) and [5,9), position 9 gives the
            // second and 10 gives null.
            if (textPosition >= 0)
            {
                foreach (LanguageScope lang in this.List)
                {
                    if (lang.Start <= textPosition)
                    {
                        if (textPosition < lang.Start + lang.Length)
                        {
                            return lang;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                if (this.List.Count > 0)
                {
                    LanguageScope lang = (LanguageScope)this.List[this.List.Count - 1];

                    if (textPosition == lang.Start + lang.Length)
                    {
                        return (LanguageScope)lang;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the LanguageScope at the specified text position and language.
        /// </summary>
        /// <param name="textPosition">Zero-based position in the text.</param>
        /// <param name="language">Language of the requested LanguageScope.</param>
        /// <returns>LanguageScope at the specified position or <b>null</b> if the position is out of range.</returns>
        public LanguageScope GetItem(int textPosition, CultureInfo language)
        {
            // A single scope without a language stands for the whole text, and it is returned only
            // when no language is requested.
            if (this.List.Count == 1 && ((LanguageScope)this.List[0]).Language == null)
            {
                if (language == null)
                    return (LanguageScope)this.List[0];
                else
                    return null;
            }

            if (language == null)
                return null;

            // Languages are matched by Name. candidate remembers the first scope in the requested
            // language and is returned when no match contains or follows the position. Example:
            // with de [0,5), en [5,9) and de [9,20), position 7 with de returns the scope at 9,
            // and position 25 returns the scope at 0.
            LanguageScope candidate = null;
            foreach (LanguageScope s in this.List)
            {
                if (candidate == null && s.Language != null && s.Language.Name == language.Name)
                {
                    candidate = s;
                }

                if (s.Language != null && s.Language.Name == language.Name)
                {
                    if (s.Start >= textPosition || (s.Start <= textPosition && textPosition < s.Start + s.Length))
                        return s;
                }
            }

            return candidate;
        }

        #endregion

        #region IEnumerator

        /// <summary>
        /// One cursor for every caller of MoveNext, Reset and Current; it starts before the first
        /// item.
        /// </summary>
        private int m_iPosition = -1;

        /// <summary>
        /// Gets the current LanguageScope during the iteration.
        /// </summary>
        public object Current
        {
            get
            {
                // An index out of range, before the first MoveNext or past the end, surfaces as
                // InvalidOperationException, as the IEnumerator contract expects.
                try
                {
                    return (LanguageScope)this.List[m_iPosition];
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Moves the enumerator to the next item in the collection.
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            // Past the end, the position keeps growing with each call, so Reset is needed before
            // the next iteration.
            ++m_iPosition;
            return m_iPosition < this.List.Count;
        }

        /// <summary>
        /// Sets the enumerator back to the beginning.
        /// </summary>
        public void Reset()
        {
            m_iPosition = -1;
        }

        #endregion

        #region Default Language Detection

        /// <summary>
        /// Last language seen for each script type, indexed by the numeric type value;
        /// InternalAddPredefined fills it and SetMostUsedCulture reads it.
        /// </summary>
        LanguageEntry[] m_adefDefaultLanguages = new LanguageEntry[8];

        internal int AppendScope(LanguageScope scope)
        {
            // List.Add returns the new item's position, which becomes the scope's Index.
            int index = this.List.Add(scope);
            scope.Index = index;

            return index;
        }

        internal void AppendScopes(ICollection<LanguageScope> list)
        {
            foreach (LanguageScope lang in list)
            {
                AppendScope(lang);
            }
        }

        /// <summary>
        /// Two cultures are equal when they are the same reference, both null, or have the same
        /// LCID.
        /// </summary>
        private bool CompareCultureInfo(CultureInfo info1, CultureInfo info2)
        {
            if (info1 == info2)
                return true;

            if (info1 != null && info2 != null)
                if (info1.LCID == info2.LCID)
                    return true;

            return false;
        }

        private CultureInfo InternalAddPredefined(CultureInfo prevCulture, ElementKind prevTokenInfo, LanguageScope scope)
        {
            LanguageType lastType = this.InnerList.Count > 0
                ? ((LanguageScope)this.InnerList[this.InnerList.Count - 1]).ScriptType
                : LanguageType.Undefined;

            // The new scope extends the last one only when the previous language matches and the
            // script types agree, or the new type is Undefined. An extended scope is not added
            // itself, and its Index is not set.
            bool bAdjacent = this.InnerList.Count > 0 &&
                (lastType == scope.ScriptType || scope.ScriptType == LanguageType.Undefined);

            if (CompareCultureInfo(prevCulture, scope.Language) && bAdjacent)
            {
                ((LanguageScope)this.InnerList[this.InnerList.Count - 1]).Length += scope.Length;
            }
            else
            {
                AppendScope(scope);
            }

            // A scope with a language updates the default for its type, so later scopes of that
            // type without a language inherit the most recent language before them.
            if (scope.Language != null)
            {
                LanguageEntry def = new LanguageEntry(scope.Language.LCID, 0d);
                this.m_adefDefaultLanguages[(int)def.languageType] = def;
            }

            // The return value becomes prevCulture for the next call. A null language returns
            // null, so a following scope without a language compares equal to it.
            return scope.Language;
        }

        private void SetMostUsedCulture(LanguageScopeCollection coll, int index)
        {
            // Acts only on scopes without a language. The cached default for the script type is
            // used first; otherwise Helper.GetLastLanguageByType is asked and its result is
            // cached. If neither yields a language, MostUsedLanguage is left as it was.
            if (coll[index].Language == null)
            {
                int type = (int)coll[index].ScriptType;
                LanguageEntry def = m_adefDefaultLanguages[type];
                if (def == null)
                    def = Helper.GetLastLanguageByType(coll[index].ScriptType, coll, index, coll[index].WordCharCount);

                if (def != null)
                {
                    m_adefDefaultLanguages[type] = def;
                }

                if (m_adefDefaultLanguages[type] != null)
                {
                    coll[index].MostUsedLanguage = m_adefDefaultLanguages[type];
                }
            }
        }

        #endregion
    }
    
}
