/*
 * Growable containers the resolver uses to group characters into runs by embedding level and to
 * track bracket pairs. While text is scanned, RunList gathers the runs of one level. When a level
 * closes, RunCollection receives that level's runs, and both merge a new run into the previous one
 * when they touch. PairList is a stack of open brackets with the newest at index 0. Each add
 * rebuilds the array one element longer rather than resizing in place.
 */
using System;
using System.Collections.Generic;
using NorvoZo.Proofing;

#pragma warning disable CS0419

namespace LanguageDetection
{
    #region class RunList
    /// <summary>
    /// Encapsulates a series of characters ranges that have the same level.
    /// </summary>
    internal class RunList
    {
        /// <summary>
        /// Set by the resolver's PushEmbedding and PushOverride on the level they open;
        /// CloseEmbedding stops unwinding levels after flushing a level with this flag.
        /// </summary>
        internal bool hasPendingIsolate;

        /// <summary>
        /// Appends a run, or merges it into the last run when the two touch: either by index or
        /// because both boundary characters have kinds 19 to 22, the embedding and pop kinds named
        /// in BidiResolver.
        /// </summary>
        internal void AddRun(BidiRun newEntry)
        {
            if (this.runs.Length != 0 &&
                this.runs[this.runs.Length - 1].LastChar != null)
            {
                // Example: the last run ends at index 7 and the new run starts at 8, so they
                // merge. An end at 7 and a start at 9 merge only if both boundary characters are
                // embedding or pop kinds.
                if (this.runs[this.runs.Length - 1].LastChar.index + 1 == newEntry.FirstChar.index || ((int)this.runs[this.runs.Length - 1].LastChar.bidiType >= 19 && (int)this.runs[this.runs.Length - 1].LastChar.bidiType <= 22 && (int)newEntry.FirstChar.bidiType >= 19 && (int)newEntry.FirstChar.bidiType <= 22))
                {
                    // combine
                    this.runs[this.runs.Length - 1].AddChar(newEntry.FirstChar);

                    this.runs[this.runs.Length - 1].LastChar = newEntry.LastChar;
                    this.runs[this.runs.Length - 1].CharCount += newEntry.CharCount - 1;

                    this.runs[this.runs.Length - 1].EndDirection = newEntry.EndDirection;

                    return; // exit
                }
            }
            // No merge: copy into an array one longer, so each append costs time proportional to
            // the current run count.
            BidiRun[] Temp = new BidiRun[this.runs.Length + 1];

            for (int i = 0; i < this.runs.Length; i++)
                Temp[i] = this.runs[i];

            Temp[this.runs.Length] = newEntry;

            this.runs = Temp;
        }

        /// <summary>
        /// Starts empty rather than null, so the Length checks here and in the resolver's HasRuns
        /// need no null test.
        /// </summary>
        internal BidiRun[] runs = new BidiRun[0];
    }
    #endregion

    #region class PairList
    /// <summary>
    /// Stack of open bracket pairs with the newest at index 0.
    /// </summary>
    internal class PairList
    {
        /// <summary>
        /// Pushes by building a new array with the new pair at index 0 and every older pair shifted
        /// up by one.
        /// </summary>
        internal void PushPair(BidiChar newSplitChar)
        {
            BracketPair[] Temp = new BracketPair[this.pairs.Length + 1];

            Temp[0] = new BracketPair(newSplitChar);

            for (int i = 0; i < this.pairs.Length; i++)
                Temp[i + 1] = this.pairs[i];

            this.pairs = Temp;
        }

        /// <summary>
        /// Searches newest-first for a pair whose opening kind is exactly one less than the
        /// closer's kind, records the closer on it and returns it. That pair and every newer one
        /// are dropped, so only older pairs remain. Example: pairs [A,B,C] matching at B leave [C].
        /// With no match it returns null and leaves the stack unchanged.
        /// </summary>
        internal BracketPair TakeAdjacentPair(BidiChar split)
        {
            BracketPair CurrentObject = null;

            for (int i = 0; i < this.pairs.Length; i++)
            {
                if ((int)this.pairs[i].openingType + 1 == (int)split.bidiType)
                {
                    this.pairs[i].closing = split;

                    CurrentObject = this.pairs[i];

                    BracketPair[] Temp = new BracketPair[this.pairs.Length - i - 1];

                    int Counter = 0;

                    for (int j = i + 1; j < this.pairs.Length; j++)
                    {
                        Temp[Counter] = this.pairs[j];
                        Counter++;
                    }

                    this.pairs = Temp;
                    break;
                }
            }

            return CurrentObject;
        }

        /// <summary>
        /// Same as TakeAdjacentPair, except the opening kind must equal the closer's kind; the
        /// resolver uses it for kinds 150 and above, where one kind both opens and closes.
        /// </summary>
        internal BracketPair TakeMatchingPair(BidiChar split)
        {
            BracketPair CurrentObject = null;

            for (int i = 0; i < this.pairs.Length; i++)
            {
                if (this.pairs[i].openingType == split.bidiType)
                {
                    this.pairs[i].closing = split;

                    CurrentObject = this.pairs[i];

                    BracketPair[] Temp = new BracketPair[this.pairs.Length - i - 1];

                    int Counter = 0;

                    for (int j = i + 1; j < this.pairs.Length; j++)
                    {
                        Temp[Counter] = this.pairs[j];
                        Counter++;
                    }

                    this.pairs = Temp;
                    break;
                }
            }

            return CurrentObject;
        }

        internal BracketPair[] pairs = new BracketPair[0];
    }
    #endregion

    #region class LevelNode
    /// <summary>
    /// Tree node holding a level and a direction kind; the constructor stores its index argument as
    /// the level.
    /// </summary>
    internal class LevelNode
    {
        internal LevelNode leftChild;

        internal LevelNode rightChild;

        internal ElementKind bidiType;


        internal int level;

        internal LevelNode(int index, ElementKind state)
        {
            this.bidiType = state;
            this.level = index;
        }
    }
    #endregion

    #region class LevelNodeComparer
    /// <summary>
    /// Sorts level nodes by their level in ascending order
    /// </summary>
    internal class LevelNodeComparer : IComparer<LevelNode>
    {
        public int Compare(LevelNode x, LevelNode y)
        {
            return x.level.CompareTo(y.level);
        }
    }
    #endregion

    #region class RunCollection
    /// <summary>
    /// Final per-level store filled as levels close: levelRuns[k] holds the runs at level k, or
    /// null when no run was stored there.
    /// </summary>
    internal class RunCollection
    {
        /// <summary>
        /// Merges only on strict index adjacency, unlike AddRunsAt, which also merges across
        /// embedding and pop boundaries.
        /// </summary>
        internal void AddRunAt(int RunKey, BidiRun newRun)
        {
            if (this.levelRuns[RunKey] == null)
                this.levelRuns[RunKey] = new BidiRun[] { newRun };
            else
            {
                if (this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].LastChar.index + 1 == newRun.FirstChar.index)
                {
                    // combine
                    this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].AddChar(newRun.FirstChar);

                    this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].LastChar = newRun.LastChar;
                    this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].CharCount += newRun.CharCount - 1;

                    this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].EndDirection = newRun.EndDirection;

                    return; // exit
                }

                BidiRun[] Temp = new BidiRun[this.levelRuns[RunKey].Length + 1];

                for (int i = 0; i < this.levelRuns[RunKey].Length; i++)
                    Temp[i] = this.levelRuns[RunKey][i];

                Temp[this.levelRuns[RunKey].Length] = newRun;

                this.levelRuns[RunKey] = Temp;
            }
        }

        /// <summary>
        /// Appends all runs of one closed level. The first new run may merge into the level's last
        /// run under the same test as RunList.AddRun, and OverrideIndex then skips that run when
        /// copying.
        /// </summary>
        internal void AddRunsAt(int RunKey, BidiRun[] newRuns)
        {
            if (newRuns.Length == 0) // nothing to do
                return;

            if (this.levelRuns[RunKey] == null) // no previous textruns at the specified level
            {
                // The passed array is stored as is, not copied.
                this.levelRuns[RunKey] = newRuns;

                return; // exit the method
            }

            int OverrideIndex = 0;

            if (this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].LastChar.index + 1 == newRuns[0].FirstChar.index || ((int)this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].LastChar.bidiType >= 19 && (int)this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].LastChar.bidiType <= 22 && (int)newRuns[0].FirstChar.bidiType >= 19 && (int)newRuns[0].FirstChar.bidiType <= 22))
            {
                this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].AddChar(newRuns[0].FirstChar);

                this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].LastChar = newRuns[0].LastChar;
                this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].CharCount += newRuns[0].CharCount - 1;

                this.levelRuns[RunKey][this.levelRuns[RunKey].Length - 1].EndDirection = newRuns[0].EndDirection;
                // OverrideIndex 1 means newRuns[0] was absorbed. Example: 3 existing runs plus 4
                // new ones with a merge give an array of 3 + 4 - 1 = 6.
                OverrideIndex = 1;
            }

            if (newRuns.Length - OverrideIndex > 0)
            {

                BidiRun[] TempArr = new BidiRun[this.levelRuns[RunKey].Length + newRuns.Length - OverrideIndex];

                for (int i = 0; i < this.levelRuns[RunKey].Length; i++)
                    TempArr[i] = this.levelRuns[RunKey][i];

                for (int i = OverrideIndex; i < newRuns.Length; i++)
                    TempArr[this.levelRuns[RunKey].Length + i - OverrideIndex] = newRuns[i];

                this.levelRuns[RunKey] = TempArr;
            }
        }

        /// <summary>
        /// Indexed by level; ResolveLevels reads indices 0 through maxLevel.
        /// </summary>
        internal BidiRun[][] levelRuns = new BidiRun[125][];

    }
    #endregion

    #region class BracketPair
    /// <summary>
    /// Serves the resolver both as a bracket pair and as a neutral-run span, where opening and
    /// closing mark the span's bounds.
    /// </summary>
    internal class BracketPair
    {
        /// <summary>
        /// Start of the split
        /// </summary>
        internal BidiChar opening;

        /// <summary>
        /// End of the split
        /// </summary>
        internal BidiChar closing;

        internal ElementKind openingType;
        internal ElementKind closingType;



        /// <summary>
        /// Points to the pair that was still open when this one closed; a matched pair passes its
        /// direction outward along this chain.
        /// </summary>
        internal BracketPair next;

        internal bool isMatched;

        internal bool isActive;

        /// <summary>
        /// Code163 marks "not yet resolved"; ResolvePairs treats it as unset for both resolvedType
        /// and closingType.
        /// </summary>
        internal ElementKind resolvedType = ElementKind.Code163;


        internal BracketPair(BidiChar start)
        {
            this.opening = start;
            this.openingType = this.opening.bidiType;
            this.closingType = ElementKind.Code163;
            this.resolvedType = ElementKind.Code163;
        }
    }
    #endregion
}
