using System.Globalization;
using LanguageDetection;

namespace NorvoZo.Proofing
{
    /// <summary>
    /// A part of a text that is written in one language.
    /// </summary>
    public sealed class LanguageScope
    {
        #region Constructors

        internal LanguageScope(int start, WordElement element, ElementKind direction)
        {
            this.Start = start;
            this.Element = element;
            this.Direction = direction;
            this.Segment = new Segment(element);
        }

        internal LanguageScope(int start, int length, Segment segment, ElementKind direction)
        {
            this.Start = start;
            this.Length = length;
            this.Segment = segment;
            this.Element = segment.Group;
            this.Direction = direction;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the zero-based position of the scope in the text.
        /// </summary>
        public int Start { get; internal set; }

        /// <summary>
        /// Gets the number of characters of the scope.
        /// </summary>
        public int Length { get; internal set; }

        /// <summary>
        /// Gets the language of the scope or <b>null</b> if no language could be detected.
        /// </summary>
        public CultureInfo Language
        {
            get
            {
                LanguageEntry entry = this.Segment.Language ?? this.MostUsedLanguage;
                if (entry == null)
                    return null;

                // the earmarked ids stand for genuine lcids
                if (entry.LanguageId == 87)
                    return CultureInfo.GetCultureInfo(31770);
                if (entry.LanguageId == 88)
                    return CultureInfo.GetCultureInfo(1154);

                return CultureInfo.GetCultureInfo(entry.LanguageId);
            }
        }

        internal ElementKind Direction;
        internal LanguageType ScriptType = LanguageType.Neutral;
        internal int Index;
        internal bool StartsSentence;
        internal WordElement Element;

        /// <summary>
        /// Segment that pools the votes of this scope with the other scopes of its sentence.
        /// </summary>
        internal Segment Segment;

        /// <summary>
        /// Language taken from the other scopes of the same script when the scope has none of its own.
        /// </summary>
        internal LanguageEntry MostUsedLanguage;

        internal int WordCharCount
        {
            get { return this.Element != null ? this.Element.WordCount : 0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the votes of one word for the enabled languages.
        /// </summary>
        internal void SetLanguages(LanguageEntry[] frequentWords, LanguageEntry[] lengthEndBegin, bool[] enabled)
        {
            foreach (LanguageEntry[] votes in new LanguageEntry[][] { frequentWords, lengthEndBegin })
            {
                foreach (LanguageEntry vote in votes)
                {
                    if (vote.LanguageId < enabled.Length && enabled[vote.LanguageId])
                    {
                        this.Segment.AddCandidate(vote.LanguageId, vote.Score);
                        this.Element.Block.State.Weights[vote.LanguageId] += vote.Score;
                    }
                }
            }

            this.Segment.TotalWeight += 1;
        }

        #endregion
    }
}
