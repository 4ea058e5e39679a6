/*
 * Assigns languages to text segments and builds the language scopes that cover a text in one
 * direction. LanguageResolver works on a single TextState. It drops scopes in the other direction
 * or with zero length. It then fixes segments whose own candidate scores are decisive, and settles
 * others from the neighbourhood of a parent group or from the next segment with a language in a
 * later block. ScopeBuilder takes TextStates in order through AddSegment: a state with changes is
 * flushed into the shared result together with the states queued before it, while other states are
 * queued and their counts, totals and weights summed. BuildScopes flushes the queue and the
 * current state and returns the result, and Reset clears everything for a new run.
 */
using System;
using System.Collections.Generic;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// Its two work lists are instance fields that each ResolveLanguages call clears and refills,
    /// so concurrent calls on one instance would share them.
    /// </summary>
    internal class LanguageResolver
    {
        /// <summary>
        /// Segments that ScoreSegments could not settle from their own candidates;
        /// ResolveFromParents removes each one it settles.
        /// </summary>
        private List<Segment> pending = new List<Segment>();
        /// <summary>
        /// Standalone segments with zero total weight, collected for InheritFollowingLanguage.
        /// </summary>
        private List<Segment> unresolved = new List<Segment>();

        internal void ResolveLanguages(TextState state)
        {
            // Walks backward so that RemoveAt does not shift scopes that are still to be checked.
            for (int i = state.Scopes.Count - 1; i >= 0; i--)
            {
                LanguageScope scope = state.Scopes[i];
                if (scope.Direction != state.Direction || scope.Length == 0)
                {
                    state.Scopes.RemoveAt(i);
                }
            }
            // The language passes run only when Counts[8] exceeds 3 and its ratio to Totals[8] is
            // at most 2; for example 8 and 4 give 2 and run, while 12 and 4 give 3 and skip.
            if (state.Counts[8] > 3 && state.Counts[8] / state.Totals[8] <= 2)
            {
                // Order matters: ResolveFromParents reads pending as ScoreSegments filled it, and
                // InheritFollowingLanguage reads only the segments that ResolveFromParents set
                // aside.
                pending.Clear();
                this.ScoreSegments(state, pending);
                unresolved.Clear();
                this.ResolveFromParents(state, unresolved);
                this.InheritFollowingLanguage(state, unresolved);
            }
        }

        /// <summary>
        /// For each segment, finds the first later entry in state.Stats that has a language and
        /// copies it, but only if that entry lies in a block with a higher index; a match in the
        /// same or an earlier block ends the search with nothing assigned. The list is walked
        /// backward, and since it was filled while pending was walked backward, this visits
        /// segments in pending order.
        /// </summary>
        private void InheritFollowingLanguage(TextState state, List<Segment> segments)
        {
            for (int i = segments.Count - 1; i >= 0; i--)
            {
                Segment segment = segments[i];
                for (int j = segment.Index + 1; j < state.Stats.Count; j++)
                {
                    if (state.Stats[j].Language != null)
                    {
                        if (state.Stats[j].Group.Block.Index <= segment.Group.Block.Index)
                        {
                            break;
                        }
                        segment.Language = state.Stats[j].Language;
                        state.HasChanges = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Works on the pending field directly; segments that are settled here are removed from it.
        /// </summary>
        private void ResolveFromParents(TextState state, List<Segment> unresolvedSegments)
        {
            // Walks backward so that pending.RemoveAt(i) leaves the entries not yet visited in
            // place.
            for (int i = pending.Count - 1; i >= 0; i--)
            {
                Segment segment = pending[i];
                // Standalone segments without weight have nothing to pool and are passed on. Other
                // segments with TotalWeight of at most 1 stay in pending untouched.
                if (segment.IsStandalone && segment.TotalWeight == 0)
                {
                    unresolvedSegments.Add(segment);
                }
                else
                {
                    WordElement group = null;
                    Segment combined = null;
                    if (segment.TotalWeight > 1)
                    {
                        group = segment.Group.Parent;
                        if (group != null)
                        {
                            // A language already cached on the parent is reused without pooling
                            // any neighbours.
                            if (group.CachedLanguage == null)
                            {
                                // Climbs from the parent toward the root and uses each ancestor's
                                // block index as the lower bound for CombineNeighbours, stopping
                                // at the first pool found; group then refers to the ancestor that
                                // produced it, or is null.
                                for (; group != null && (combined = this.CombineNeighbours(state.Stats, segment, group.Block.Index)) == null; group = group.Parent)
                                {
                                }
                                // Accepts the pooled top candidate only above the Supporters
                                // threshold for its candidate count, and only if it is the sole
                                // candidate or leads the runner-up by more than 0.125; weights 0.6
                                // and 0.45 pass, 0.6 and 0.5 do not. The choice is cached on that
                                // ancestor, so later visited segments whose parent is that group
                                // take the cached branch.
                                if (combined != null && combined.Candidates[0].Weight > Supporters.GetCurrentThreshold(combined.Candidates.Count))
                                {
                                    if (combined.Candidates.Count == 1)
                                    {
                                        segment.Language = combined.Candidates[0];
                                        state.HasChanges = true;
                                        group.CachedLanguage = segment.Language;
                                        pending.RemoveAt(i);
                                    }
                                    else if (combined.Candidates[0].Weight - combined.Candidates[1].Weight > .125)
                                    {
                                        segment.Language = combined.Candidates[0];
                                        state.HasChanges = true;
                                        group.CachedLanguage = segment.Language;
                                        pending.RemoveAt(i);
                                    }
                                }
                            }
                            else
                            {
                                segment.Language = group.CachedLanguage;
                                state.HasChanges = true;
                                pending.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits every segment of every item of every block in order and ranks its candidates. It
        /// turns scores into weights as Score / (2 × TotalWeight); for example, a score of 6 with
        /// TotalWeight 4 gives 0.75. A segment that Supporters accepts takes its top candidate, and
        /// every other segment gets weights for all its candidates and is added to openSegments.
        /// </summary>
        private void ScoreSegments(TextState state, List<Segment> openSegments)
        {
            for (int blockIndex = 0; blockIndex < state.Blocks.Count; blockIndex++)
            {
                SentenceBlock block = state.Blocks[blockIndex];
                for (int itemIndex = 0; itemIndex < block.Items.Count; itemIndex++)
                {
                    WordElement group = block.Items[itemIndex];
                    for (int segmentIndex = 0; segmentIndex < group.Segments.Count; segmentIndex++)
                    {
                        Segment segment = group.Segments[segmentIndex];
                        segment.SortCandidates();
                        // Only the top three candidates at most are weighted before the check;
                        // with no candidates lastTop is -1 and nothing is weighted.
                        int lastTop = Math.Min(segment.Candidates.Count - 1, 2);
                        for (int k = 0; k <= lastTop; k++)
                        {
                            LanguageEntry candidate = segment.Candidates[k];
                            double weight = candidate.Score / (segment.TotalWeight * 2);
                            candidate.Weight = weight;
                        }
                        if (Supporters.IsValidFinalLanguageFound(segment.Candidates, segment.TotalWeight))
                        {
                            segment.Language = segment.Candidates[0];
                            state.HasChanges = true;
                        }
                        else
                        {
                            if (segment.Candidates.Count > 0)
                            {
                                // Starts at lastTop, so that candidate is weighted again with the
                                // same value before the rest.
                                for (int k = lastTop; k < segment.Candidates.Count; k++)
                                {
                                    LanguageEntry candidate = segment.Candidates[k];
                                    double weight = candidate.Score / (segment.TotalWeight * 2);
                                    candidate.Weight = weight;
                                }
                            }
                            openSegments.Add(segment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pools the candidate scores of the segment and of its neighbours in stats, growing one
        /// step left and one step right per round. A side stops at the first neighbour whose block
        /// index is below minBlockIndex, and no neighbour is taken before index 0 or at count. The
        /// loop ends after a round in which neither side added a neighbour.
        /// </summary>
        private Segment CombineNeighbours(SegmentCollection stats, Segment segment, int minBlockIndex)
        {
            Segment combined = new Segment(null);
            int left, right;
            int count = stats.Count;
            left = right = segment.Index;
            double total = segment.TotalWeight;
            bool extended, canGoLeft, canGoRight;
            foreach (LanguageEntry candidate in segment.Candidates)
            {
                combined.AddCandidate(candidate.LanguageId, candidate.Score);
            }
            extended = true;
            canGoLeft = left >= 0;
            canGoRight = right <= count;
            while (extended && canGoLeft | canGoRight)
            {
                extended = false;
                left--;
                if (left >= 0 & canGoLeft)
                {
                    canGoLeft = false;
                    Segment neighbour = stats[left];
                    if (minBlockIndex <= neighbour.Group.Block.Index)
                    {
                        extended = canGoLeft = true;
                        foreach (LanguageEntry candidate in neighbour.Candidates)
                        {
                            combined.AddCandidate(candidate.LanguageId, candidate.Score);
                        }
                        total += neighbour.TotalWeight;
                    }
                }
                right++;
                if (right < count & canGoRight)
                {
                    canGoRight = false;
                    Segment neighbour = stats[right];
                    if (minBlockIndex <= neighbour.Group.Block.Index)
                    {
                        extended = canGoRight = true;
                        foreach (LanguageEntry candidate in neighbour.Candidates)
                        {
                            combined.AddCandidate(candidate.LanguageId, candidate.Score);
                        }
                        total += neighbour.TotalWeight;
                    }
                }
            }
            // A pool is returned only when the summed TotalWeight exceeds 3 and its ScoreTable is
            // not empty; for example, weights 2, 1 and 1.5 sum to 4.5 and are kept. Only the two
            // best candidates get weights, here Score / total without the factor 2 that
            // ScoreSegments uses. Null makes the caller try the next ancestor.
            if (total > 3 && combined.ScoreTable.Length != 0)
            {
                combined.SortCandidates();
                for (int k = 0; k < 2 && k < combined.Candidates.Count; k++)
                {
                    combined.Candidates[k].Weight = combined.Candidates[k].Score / total;
                }
                return combined;
            }
            return null;
        }
    }

    /// <summary>
    /// Its state persists across AddSegment calls until Reset: result holds the scopes built so
    /// far, the pending arrays sum the Counts, Totals and Weights of queued states, and the last
    /// arrays hold those of the state most recently merged into result.
    /// </summary>
    internal class ScopeBuilder
    {
        private LanguageScopeCollection result = new LanguageScopeCollection();
        private int[] lastCounts = new int[9];
        private int[] pendingCounts = new int[9];
        private double[] pendingTotals = new double[9];
        /// <summary>
        /// AddSegment adds across all 89 entries, so each state.Weights needs at least that many,
        /// and the CopyTo in MergeIntoResult allows no more.
        /// </summary>
        private double[] pendingWeights = new double[89];
        private double[] lastWeights = new double[89];

        /// <summary>
        /// Returns the state that is current after the call: state itself when it has changes,
        /// otherwise the unchanged current.
        /// </summary>
        internal TextState AddSegment(TextState current, List<TextState> pendingStates, TextState state)
        {
            TextState active = current;
            // A changed state closes the queue: the states queued before it are flushed, and then
            // it is merged into result.
            if (state.HasChanges)
            {
                CommitChangedState(current, pendingStates, state);
                active = state;
            }
            else if (state.Totals[8] == 0 && pendingStates.Count == 0)
            {
                pendingStates.Add(state);
                AppendPendingScopes(current, pendingStates);
                pendingWeights = new double[89];
                pendingCounts = new int[9];
                pendingTotals = new double[9];
            }
            else
            {
                // Otherwise the state waits, and its numbers are added to the sums so that
                // ResolvePending can judge the whole run of queued states together.
                for (int i = 0; i < pendingWeights.Length; i++)
                {
                    pendingWeights[i] += state.Weights[i];
                }
                pendingStates.Add(state);
                pendingCounts[0] += state.Counts[0];
                pendingCounts[1] += state.Counts[1];
                pendingCounts[2] += state.Counts[2];
                pendingCounts[3] += state.Counts[3];
                pendingCounts[4] += state.Counts[4];
                pendingCounts[5] += state.Counts[5];
                pendingCounts[6] += state.Counts[6];
                pendingCounts[7] += state.Counts[7];
                pendingCounts[8] += state.Counts[8];
                pendingTotals[0] += state.Totals[0];
                pendingTotals[1] += state.Totals[1];
                pendingTotals[2] += state.Totals[2];
                pendingTotals[3] += state.Totals[3];
                pendingTotals[4] += state.Totals[4];
                pendingTotals[5] += state.Totals[5];
                pendingTotals[6] += state.Totals[6];
                pendingTotals[7] += state.Totals[7];
                pendingTotals[8] += state.Totals[8];
            }
            return active;
        }

        /// <summary>
        /// Final flush: when the summed Counts[8] is at least 4, resolution is tried and resolved
        /// scopes go after current's own; otherwise the ranges are appended as they stand. Current
        /// is then merged, and the builder's own result field is returned, so a later Reset empties
        /// the caller's collection too.
        /// </summary>
        internal LanguageScopeCollection BuildScopes(TextState current, List<TextState> pendingStates)
        {
            if (pendingCounts[8] >= 4)
            {
                this.ResolvePending(current, pendingStates, pendingTotals, current);
            }
            else
            {
                AppendPendingScopes(current, pendingStates);
            }
            this.MergeIntoResult(current);
            return result;
        }

        /// <summary>
        /// Empties result and replaces every accumulator with fresh zeroed arrays, since all of
        /// them persist between calls.
        /// </summary>
        internal void Reset()
        {
            result.Clear();
            lastCounts = new int[9];
            pendingCounts = new int[9];
            pendingTotals = new double[9];
            pendingWeights = new double[89];
            lastWeights = new double[89];
        }

        /// <summary>
        /// Turns queued states into scopes without resolving languages. If the first range starts
        /// exactly at the end of the last result scope and its script type matches or is Neutral,
        /// that scope is lengthened instead; for example, a last scope at 0 of length 10 and a
        /// range at 10 of length 4 give one scope of length 14.
        /// </summary>
        private void AppendPendingScopes(TextState current, List<TextState> pendingStates)
        {
            List<int[]> ranges = this.CollectScopeRanges(pendingStates);
            if (result.Count > 0 && ranges.Count > 0 && result[result.Count - 1].Start + result[result.Count - 1].Length == ranges[0][0])
            {
                if ((int)result[result.Count - 1].ScriptType == ranges[0][2] || ranges[0][2] == (int)LanguageType.Neutral)
                {
                    result[result.Count - 1].Length += ranges[0][1];
                    ranges.RemoveAt(0);
                }
            }
            // New scopes inherit the last result scope's language, as a fresh entry built from its
            // LCID with score 0, but only where the script type matches or is Neutral.
            LanguageEntry previous = result.Count > 0 && result[result.Count - 1].Language != null ? new LanguageEntry(result[result.Count - 1].Language.LCID, 0) : null;
            for (int i = 0; i < ranges.Count; i++)
            {
                LanguageScope scope = new LanguageScope(ranges[i][0], (WordElement)null, current.Direction);
                scope.ScriptType = (LanguageType)ranges[i][2];
                scope.Segment.Language = previous != null && (previous.languageType == scope.ScriptType || scope.ScriptType == LanguageType.Neutral) ? previous : null;
                scope.Length = ranges[i][1];
                result.AppendScope(scope);
            }
            // Clears the queue but not the pending sums; the callers reset those.
            pendingStates.Clear();
        }

        /// <summary>
        /// Compacts the changed state's scopes, then flushes any queued states (resolved ones are
        /// put before state's own scopes), and last merges state, so the queued text lands ahead of
        /// it in result.
        /// </summary>
        private void CommitChangedState(TextState current, List<TextState> pendingStates, TextState state)
        {
            this.MergeAdjacentScopes(state);
            if (pendingStates.Count > 0)
            {
                if (pendingCounts[8] >= 4)
                {
                    this.ResolvePending(current, pendingStates, pendingTotals, state);
                }
                else
                {
                    AppendPendingScopes(current, pendingStates);
                }
            }
            this.MergeIntoResult(state);
        }

        /// <summary>
        /// Joins state's scopes onto result and records state as the last merged one; it also
        /// resets the pending sums, which every flush path relies on.
        /// </summary>
        private void MergeIntoResult(TextState state)
        {
            pendingWeights = new double[89];
            pendingCounts = new int[9];
            pendingTotals = new double[9];
            bool merged = false;
            if (state.Scopes.Count > 0 && result.Count > 0)
            {
                LanguageScope first = state.Scopes[0];
                int firstId = first.Segment.Language != null ? first.Segment.Language.LanguageId : -1;
                LanguageScope last = result[result.Count - 1];
                int lastId = last.Segment.Language != null ? last.Segment.Language.LanguageId : -1;
                // The boundary pair joins only when the script types agree or one is Neutral. When
                // they touch, equal language ids (including both -1) or a last scope without a
                // language make the last scope absorb first, and in the second case take its
                // language. When they do not touch, a last scope without a language still takes
                // first's language.
                if (first.ScriptType == last.ScriptType || first.ScriptType == LanguageType.Neutral || last.ScriptType == LanguageType.Neutral)
                {
                    if (first.Start == last.Start + last.Length)
                    {
                        if (firstId == lastId)
                        {
                            last.Length += first.Length;
                            merged = true;
                        }
                        else if (lastId == -1)
                        {
                            last.Length += first.Length;
                            merged = true;
                            last.Segment.Language = first.Segment.Language;
                        }
                    }
                    else if (lastId == -1)
                    {
                        last.Segment.Language = first.Segment.Language;
                    }
                }
                // Walks back from the second-to-last result scope through the run without a
                // language. Each Neutral scope takes the script type of the nearest earlier
                // non-Neutral scope, or stays Neutral if there is none. Scopes matching first's
                // type, or still Neutral, then take first's language.
                for (int i = result.Count - 2; i >= 0 && result[i].Segment.Language == null; i--)
                {
                    LanguageType type = LanguageType.Neutral;
                    if (result[i].ScriptType == LanguageType.Neutral)
                    {
                        for (int j = i - 1; j >= 0 && type == LanguageType.Neutral; j--)
                        {
                            type = result[j].ScriptType;
                        }
                        result[i].ScriptType = type;
                    }
                    if (first.ScriptType == result[i].ScriptType || result[i].ScriptType == LanguageType.Neutral)
                    {
                        result[i].Segment.Language = first.Segment.Language;
                    }
                }
            }
            // When first was absorbed, all of state's scopes are appended and its copy of first is
            // removed below. Otherwise only scopes starting at or after the end of result's last
            // scope are added, which skips any that are already present.
            if (result.Count == 0 | merged)
            {
                result.AppendScopes(state.Scopes);
            }
            else
            {
                LanguageScope last = result[result.Count - 1];
                int end = last.Start + last.Length;
                for (int i = 0; i < state.Scopes.Count; i++)
                {
                    if (end <= state.Scopes[i].Start)
                    {
                        result.AppendScope(state.Scopes[i]);
                    }
                }
            }
            // After N scopes are appended, the copy of first sits at result.Count - N; for
            // example, 3 existing plus 2 appended gives 5 and removes index 3. First is also
            // dropped from state, since its length now belongs to the last scope.
            if (merged)
            {
                result.RemoveAt(result.Count - state.Scopes.Count);
                state.Scopes.RemoveAt(0);
            }
            // Weights are copied into lastWeights, while lastCounts keeps a reference to state's
            // own Counts array, so later changes to that array show through.
            state.Weights.CopyTo(lastWeights, 0);
            lastCounts = state.Counts;
        }

        /// <summary>
        /// Walks from the end toward the start, so languages spread leftward: a previous scope
        /// without a language takes the later scope's language, even null, and absorbs it when
        /// adjacent. A previous scope with a language absorbs an adjacent later scope that has no
        /// language or the same one, then lends its language to the following scopes that lack one.
        /// For example, adjacent A and B without a language, followed by C with one, collapse into
        /// a single scope with C's language.
        /// </summary>
        private void MergeAdjacentScopes(TextState state)
        {
            for (int i = state.Scopes.Count - 1; i > 0; i--)
            {
                LanguageScope scope = state.Scopes[i];
                int scopeId = scope.Segment.Language != null ? scope.Segment.Language.LanguageId : -1;
                int length = scope.Length;
                LanguageScope previous = state.Scopes[i - 1];
                bool adjacent = previous.Start + previous.Length == scope.Start;
                int previousId = previous.Segment.Language != null ? previous.Segment.Language.LanguageId : -1;
                if (previousId == -1)
                {
                    previous.Segment.Language = scope.Segment.Language;
                    if (adjacent)
                    {
                        previous.Length += length;
                        state.Scopes.RemoveAt(i);
                    }
                }
                else
                {
                    if ((scopeId == -1 || previousId == scopeId) & adjacent)
                    {
                        previous.Length += length;
                        state.Scopes.RemoveAt(i);
                    }
                    if (previousId != -1)
                    {
                        for (int j = i; j < state.Scopes.Count; j++)
                        {
                            if (state.Scopes[j].Segment.Language != null)
                            {
                                break;
                            }
                            state.Scopes[j].Segment.Language = previous.Segment.Language;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each range is {start, length, script type} for a scope in state's direction; scopes in
        /// the other direction are skipped.
        /// </summary>
        private List<int[]> GetScopeRanges(TextState state)
        {
            List<int[]> ranges = new List<int[]>();
            for (int i = 0; i < state.Scopes.Count; i++)
            {
                LanguageScope scope = state.Scopes[i];
                if (scope.Direction == state.Direction)
                {
                    ranges.Add(new int[] { scope.Start, scope.Length, (int)scope.ScriptType });
                }
            }
            return ranges;
        }

        /// <summary>
        /// Concatenates the ranges of all states in order. When a state's Position is exactly one
        /// more than the previous state's, its first range joins the previous last range if it
        /// starts at that range's end with the same script type; for example, {10,5,t} and {15,3,t}
        /// become {10,8,t}. Returns an empty list when there are no states.
        /// </summary>
        private List<int[]> CollectScopeRanges(List<TextState> states)
        {
            if (states.Count > 0)
            {
                List<int[]> ranges = GetScopeRanges(states[0]);
                int position = states[0].Position;
                for (int i = 1; i < states.Count; i++)
                {
                    List<int[]> next = GetScopeRanges(states[i]);
                    if (states[i].Position == position + 1 && ranges.Count != 0)
                    {
                        int[] last = ranges[ranges.Count - 1];
                        if (next.Count > 0 && next[0][0] == last[0] + last[1] && next[0][2] == last[2])
                        {
                            ranges[ranges.Count - 1][1] += next[0][1];
                            next.RemoveAt(0);
                        }
                    }
                    position = states[i].Position;
                    ranges.AddRange(next);
                }
                return ranges;
            }
            return new List<int[]>();
        }

        /// <summary>
        /// Sums each scope's TotalWeight, truncated to an int per scope, into one slot per script
        /// type; for example, 1.9 and 2.6 of one type give 3. The array has 8 slots, so every
        /// ScriptType value here must be below 8.
        /// </summary>
        private int[] CountWeightsByType(TextState state)
        {
            int[] counts = new int[8];
            foreach (LanguageScope scope in state.Scopes)
            {
                counts[(int)scope.ScriptType] += (int)scope.Segment.TotalWeight;
            }
            return counts;
        }

        /// <summary>
        /// Asks Supporters for final languages from the pending sums, the last merged state's data,
        /// state's weights, the per-type weights and the pending total at index 8. When state is
        /// current, as in the final flush, the per-type weights are zeroed and resolved scopes go
        /// after state's own rather than before. A null answer falls back to appending the ranges
        /// unresolved.
        /// </summary>
        private void ResolvePending(TextState current, List<TextState> pendingStates, double[] totals, TextState state)
        {
            bool isCurrent = current == state;
            int[] typeCounts = CountWeightsByType(state);
            if (isCurrent)
            {
                typeCounts = new int[9];
            }
            List<LanguageEntry>[] languages = Supporters.GetFinalLanguage(pendingWeights, pendingCounts, lastWeights, lastCounts, state.Weights, typeCounts, totals[8]);
            if (languages == null)
            {
                AppendPendingScopes(current, pendingStates);
                return;
            }
            this.InsertResolvedScopes(pendingStates, languages, state, isCurrent);
        }

        /// <summary>
        /// Returns the first entry whose languageType equals type, or null when the list is null or
        /// has no match.
        /// </summary>
        private LanguageEntry FindLanguage(LanguageType type, List<LanguageEntry> entries)
        {
            if (entries != null)
            {
                foreach (LanguageEntry entry in entries)
                {
                    if (entry.languageType == type)
                    {
                        return entry;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds scopes for the queued ranges and inserts them at the start of state's scopes, or
        /// at the end when atEnd, then empties the queue. The languages array holds one list per
        /// script type, indexed by its value.
        /// </summary>
        private void InsertResolvedScopes(List<TextState> pendingStates, List<LanguageEntry>[] languages, TextState state, bool atEnd)
        {
            List<int[]> ranges = this.CollectScopeRanges(pendingStates);
            int insertAt = atEnd ? state.Scopes.Count : 0;
            if (state.Scopes.Count > 0)
            {
                // The scope next to the insertion point absorbs the last queued range when the
                // language resolved for its script type matches its own and it starts exactly
                // where that range ends. For example, a range {20,5} and a scope at 25 of length
                // 10 become one scope at 20 of length 15; the start moves only at the front.
                LanguageScope neighbour = !atEnd ? state.Scopes[0] : state.Scopes[insertAt - 1];
                int neighbourId = neighbour.Segment.Language != null ? neighbour.Segment.Language.LanguageId : -1;
                LanguageEntry entry = this.FindLanguage(neighbour.ScriptType, languages[(int)neighbour.ScriptType]);
                if (entry != null && entry.LanguageId == neighbourId && ranges.Count > 0 && neighbour.Start == ranges[ranges.Count - 1][0] + ranges[ranges.Count - 1][1])
                {
                    if (!atEnd)
                    {
                        neighbour.Start = ranges[ranges.Count - 1][0];
                    }
                    neighbour.Length += ranges[ranges.Count - 1][1];
                    ranges.RemoveAt(ranges.Count - 1);
                }
                List<LanguageScope> scopes = this.CreateScopes(ranges, languages, state.Direction);
                state.Scopes.InsertRange(insertAt, scopes);
            }
            else
            {
                List<LanguageScope> scopes = this.CreateScopes(ranges, languages, state.Direction);
                state.Scopes.InsertRange(0, scopes);
            }
            pendingStates.Clear();
        }

        /// <summary>
        /// Makes one scope per range in the given direction. A Neutral range borrows the script
        /// type of the nearest earlier non-Neutral range, or failing that the nearest later one, so
        /// the types Neutral, T, Neutral all become T. Each scope then takes the first resolved
        /// entry of its type, or no language when there is none.
        /// </summary>
        private List<LanguageScope> CreateScopes(List<int[]> ranges, List<LanguageEntry>[] languages, ElementKind direction)
        {
            List<LanguageScope> scopes = new List<LanguageScope>();
            for (int i = 0; i < ranges.Count; i++)
            {
                LanguageType type = LanguageType.Neutral;
                if (ranges[i][2] == (int)LanguageType.Neutral)
                {
                    for (int j = i - 1; j >= 0 && type == LanguageType.Neutral; type = (LanguageType)ranges[j][2], j--)
                    {
                    }
                    for (int j = i + 1; j < ranges.Count && type == LanguageType.Neutral; type = (LanguageType)ranges[j][2], j++)
                    {
                    }
                }
                else
                {
                    type = (LanguageType)ranges[i][2];
                }
                LanguageScope scope = new LanguageScope(ranges[i][0], (WordElement)null, direction);
                scope.ScriptType = type;
                scope.Length = ranges[i][1];
                LanguageEntry entry = this.FindLanguage(scope.ScriptType, languages[(int)type]);
                scope.Segment.Language = entry != null && entry.languageType == scope.ScriptType ? entry : null;
                scopes.Add(scope);
            }
            return scopes;
        }
    }
}
