using System;
using System.Collections.Generic;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// Pools the language votes of the scopes of one sentence (or bracketed block).
    /// </summary>
    internal class Segment
    {
        /// <summary>
        /// Position in the statistics of the text state.
        /// </summary>
        internal int Index;

        internal WordElement Group;
        internal LanguageEntry Language;
        internal double TotalWeight;
        internal bool IsStandalone;

        /// <summary>
        /// Accumulated score of each voted language.
        /// </summary>
        internal LanguageEntry[] ScoreTable = new LanguageEntry[0];

        /// <summary>
        /// The entries of the score table, highest score first (see SortCandidates).
        /// </summary>
        internal List<LanguageEntry> Candidates = new List<LanguageEntry>();

        internal Segment(WordElement group)
        {
            this.Group = group;
        }

        internal void AddCandidate(int languageId, double score)
        {
            foreach (LanguageEntry entry in this.ScoreTable)
            {
                if (entry.LanguageId == languageId)
                {
                    entry.Score += score;
                    return;
                }
            }

            Array.Resize(ref this.ScoreTable, this.ScoreTable.Length + 1);
            this.ScoreTable[this.ScoreTable.Length - 1] = new LanguageEntry(languageId, score);
        }

        internal void SortCandidates()
        {
            this.Candidates = new List<LanguageEntry>(this.ScoreTable);
            this.Candidates.Sort(new LanguageEntryComparer());
        }

        /// <summary>
        /// Attaches the scope to this segment and takes over the votes it has collected.
        /// </summary>
        internal void AddScope(LanguageScope scope)
        {
            if (scope.Segment == this)
                return;

            foreach (LanguageEntry entry in scope.Segment.ScoreTable)
                this.AddCandidate(entry.LanguageId, entry.Score);

            this.TotalWeight += scope.Segment.TotalWeight;
            scope.Segment = this;
        }
    }

    internal class SegmentCollection
    {
        private List<Segment> segments = new List<Segment>();

        internal int Count
        {
            get { return this.segments.Count; }
        }

        internal Segment this[int index]
        {
            get { return this.segments[index]; }
        }

        /// <summary>
        /// Appends the segment and records its position in it.
        /// </summary>
        internal void Add(Segment segment)
        {
            segment.Index = this.segments.Count;
            this.segments.Add(segment);
        }
    }
}
