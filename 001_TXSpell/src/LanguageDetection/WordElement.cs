using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// A paragraph or a bracketed block of a text state, with the segments of its sentences.
    /// </summary>
    internal class WordElement
    {
        internal SentenceBlock Block;
        internal WordElement Parent;
        internal LanguageEntry CachedLanguage;
        internal SegmentCollection Segments = new SegmentCollection();
        internal int WordCount;

        /// <summary>
        /// Creates the element at the given text position and opens its first scope in the state of the block.
        /// </summary>
        internal WordElement(int index, SentenceBlock block, WordElement parent, ElementKind mode)
        {
            this.Block = block;
            this.Parent = parent;
            this.Segments.Add(new Segment(this));

            block.State.AddScope(new LanguageScope(index, this, mode));
        }

        internal WordElement(int index, SentenceBlock block, WordElement parent)
            : this(index, block, parent, block.State.Direction)
        {
        }
    }
}
