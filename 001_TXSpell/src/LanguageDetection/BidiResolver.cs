/*
 * Turns a string into a linked chain of BidiChar nodes and rewrites each node's direction kind in
 * two phases. First, ResolveText scans the text and cuts it into BidiRun objects by level.
 * Boundary, embedding, override and pop characters open or close levels; runs gather per level in
 * the levels array and move into runCollection when their level closes. Then ResolveLevels walks
 * every stored run character by character while per-run state builds up (lastStrongType,
 * pairStack, europeanNumbers, neutralRuns), and afterwards fixes numbers, bracket pairs and
 * neutral spans. All state lives in fields, so an instance works on one string at a time.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;


using NorvoZo.Proofing;


namespace LanguageDetection
{
    internal class BidiResolver
    {
        /// <summary>
        /// containsRtl is cleared only here, not by Reset or ResolveText, so once set it stays set
        /// for later calls.
        /// </summary>
        internal BidiResolver(LanguageRecognizer owner)
        {
            containsRtl = false;
            this.owner = owner;
        }

        /// <summary>
        /// Returns the first real node of the sequenceNext chain, or null for an empty string.
        /// Levels and runs are built during the scan, and kinds are resolved only after every level
        /// has been closed.
        /// </summary>
        internal BidiChar ResolveText(string text)
        {
            // Must precede Reset, which takes the starting level from the parity of
            // embeddingDirection.
            this.embeddingDirection = Supporters.GetEmbeddingDirection(text, this.owner.Data.Directions);
            this.Reset();

            // Both locals alias the fresh run made by Reset, so the two assignments below stamp
            // the same run.
            BidiRun CurrentTextRun = this.currentRun;
            BidiRun LastTextRun = this.currentRun;

            ElementKind RValue;

            RValue = this.embeddingDirection;
            this.lastStrongType = RValue;

            LastTextRun.EndDirection = RValue;
            CurrentTextRun.StartDirection = RValue;

            // Sentinel head, so the loop can link every character the same way; it is skipped in
            // the return value.
            BidiChar current = new BidiChar(-1, '\0', ElementKind.Code163);
            BidiChar first = current;

            for (int i = 0; i < text.Length; i++)
            {
                // Each kind is read from the direction table indexed by the character's code, so
                // the table must cover every char value in the text.
                BidiChar Char = new BidiChar(i, text[i], this.owner.Data.Directions[(int)text[i]]);

                current.sequenceNext = Char;
                // back-reference for linked list
                current.sequenceNext.sequencePrevious = current;
                current = current.sequenceNext;
                RValue = Char.bidiType;

                // Kinds Code10 to Code13 open a higher level and Code14 splits the run at the
                // current level. Embeddings and the override push a level and count depth, and the
                // pop closes one; every other character joins the current run.
                switch (RValue)
                {
                    case ElementKind.Code10: this.StartNextLevel(Char); break;
                    case ElementKind.Code12: this.StartNextLevel(Char); break;
                    case ElementKind.Code11: this.StartNextLevel(Char); break;
                    case ElementKind.Code13: this.StartNextLevel(Char); break;
                    case ElementKind.Code14: this.HandleSeparator(Char); break;
                    case RightToLeftEmbedding: this.PushEmbedding(Char); this.embeddingDepth++; break;
                    case LeftToRightEmbedding: this.PushEmbedding(Char); this.embeddingDepth++; break;
                    case RightToLeftOverride: this.PushOverride(Char); this.embeddingDepth++; break;
                    case PopDirectionalFormat: this.PopEmbedding(Char); break;
                    default:
                        this.currentRun.AddChar(Char);
                        this.containsRtl = this.containsRtl | Char.bidiType == ElementKind.Code1 || Char.bidiType == ElementKind.Code2 || Char.bidiType == ElementKind.Code4;
                        break;
                }

                // maxLevel bounds the levels ResolveLevels will visit.
                this.maxLevel = this.currentLevel > this.maxLevel ? this.currentLevel : this.maxLevel;
            }

            // Stores the run still open at the end of the text, then closes levels until
            // currentLevel drops below zero, so every run reaches runCollection.
            this.AddToLevel(this.currentLevel, this.currentRun);

            while (this.currentLevel >= 0)
                this.CloseLevel();


            this.ResolveLevels();
            
            return first.sequenceNext;
        }

        /// <summary>
        /// Kinds 18 to 22 are named here; the same 19 to 22 range drives the merge tests in RunList
        /// and RunCollection.
        /// </summary>
        private const ElementKind OtherNeutral = (ElementKind)18;
        private const ElementKind LeftToRightEmbedding = (ElementKind)19;
        private const ElementKind RightToLeftEmbedding = (ElementKind)20;
        private const ElementKind RightToLeftOverride = (ElementKind)21;
        private const ElementKind PopDirectionalFormat = (ElementKind)22;

        private LanguageRecognizer owner;
        /// <summary>
        /// One RunList per level under construction; Reset replaces every entry on each call.
        /// </summary>
        private RunList[] levels = new RunList[128];
        private System.Collections.Generic.List<BidiChar> europeanNumbers = new System.Collections.Generic.List<BidiChar>();
        private System.Collections.Generic.List<BracketPair> matchedPairs = new System.Collections.Generic.List<BracketPair>();
        private System.Collections.Generic.List<BracketPair> neutralRuns = new System.Collections.Generic.List<BracketPair>();
        private PairList pairStack = new PairList();
        /// <summary>
        /// Matches sentence punctuation, including inverted and Arabic forms; used only to set
        /// isTerminator.
        /// </summary>
        private Regex regExpPuncuations = new Regex(@"[.;؛:?¿;؟!¡]");
        private BidiRun currentRun;
        private RunCollection runCollection;
        private ElementKind embeddingDirection;
        private ElementKind lastStrongType;
        private int currentLevel;
        private int maxLevel;
        private int embeddingDepth;
        private BracketPair currentPair;
        private bool afterArabicLetter;
        private bool afterLeftToRight;
        /// <summary>
        /// First character of a streak of Code6 characters whose kind waits on what follows the
        /// streak.
        /// </summary>
        private BidiChar pendingTerminator;
        private ElementKind lastStrongDirection;
        /// <summary>
        /// The neutral span currently being grown by TrackNeutralRun and OpenNeutralRun; it is
        /// added to neutralRuns when it ends.
        /// </summary>
        private BracketPair neutralRun;
        internal bool containsRtl;

        /// <summary>
        /// The starting level is 0 or 1, taken from the parity of embeddingDirection's value. For
        /// example, value 1 gives level 1 for both currentLevel and maxLevel.
        /// </summary>
        private void Reset()
        {
            this.embeddingDepth = 0;
            this.currentRun = new BidiRun();
            this.runCollection = new RunCollection();
            for (int i = 0; i < levels.Length; i++)
                levels[i] = new RunList();

            this.currentLevel = this.maxLevel = (int)this.embeddingDirection % 2;
        }

        private void AddToLevel(int Key, BidiRun cur)
        {
            levels[Key].AddRun(cur);
        }

        private bool HasRuns(int Key)
        {
            return levels[Key].runs.Length != 0;
        }

        /// <summary>
        /// The boundary character ends the current run, which is stored at the current level; a new
        /// run then opens at the level from GetNextGreaterLevel. That level's parity becomes both
        /// the old run's end direction and the new run's start direction.
        /// </summary>
        private void StartNextLevel(BidiChar curChar)
        {
            int nextLvlGreater = NorvoZo.Proofing.Supporters.GetNextGreaterLevel(this.currentLevel, curChar.bidiType);
            ElementKind eDirection2 = (ElementKind)(nextLvlGreater % 2);

            currentRun.EndDirection = eDirection2;
            currentRun.AddChar(curChar);

            // A run made only of a Code14 separator (as HandleSeparator leaves it) plus this
            // character is filed one level higher; currentLevel is overwritten right after either
            // way.
            if (currentRun.CharCount == 2 && currentRun.FirstChar.bidiType == ElementKind.Code14)
                currentLevel++;

            AddToLevel(currentLevel, currentRun);
            currentLevel = nextLvlGreater;
            currentRun = new BidiRun();
            currentRun.StartDirection = eDirection2;

            // The end direction defaults to the paragraph direction until something closes the
            // run.
            currentRun.EndDirection = embeddingDirection;
        }

        /// <summary>
        /// Same steps as StartNextLevel, except that the new level is flagged hasPendingIsolate so
        /// CloseEmbedding knows where a later pop should stop unwinding.
        /// </summary>
        private void PushEmbedding(BidiChar curChar)
        {
            int nextLvlGreater = NorvoZo.Proofing.Supporters.GetNextGreaterLevel(this.currentLevel, curChar.bidiType);
            ElementKind eDirection2 = (ElementKind)(nextLvlGreater % 2);

            currentRun.EndDirection = eDirection2;
            currentRun.AddChar(curChar);

            AddToLevel(currentLevel, currentRun);

            currentLevel = nextLvlGreater;
            
            currentRun = new BidiRun();

            levels[currentLevel].hasPendingIsolate = true;

            currentRun.StartDirection = eDirection2;

            currentRun.EndDirection = embeddingDirection;
        }

        /// <summary>
        /// Same steps as PushEmbedding; no override-specific state is recorded.
        /// </summary>
        private void PushOverride(BidiChar curChar)
        {
            int nextLvlGreater = NorvoZo.Proofing.Supporters.GetNextGreaterLevel(this.currentLevel, curChar.bidiType);
            ElementKind eDirection2 = (ElementKind)(nextLvlGreater % 2);

            currentRun.EndDirection = eDirection2;
            currentRun.AddChar(curChar);

            AddToLevel(currentLevel, currentRun);
            currentLevel = nextLvlGreater;
            currentRun = new BidiRun();

            levels[currentLevel].hasPendingIsolate = true;

            currentRun.StartDirection = eDirection2;

            currentRun.EndDirection = embeddingDirection;
        }

        /// <summary>
        /// Ends the current run at the current level and, when above the base level, closes that
        /// level; the separator then becomes the first character of the next run.
        /// </summary>
        private void HandleSeparator(BidiChar curChar)
        {
            ElementKind eDirection1 = (ElementKind)(this.currentLevel % 2);

            currentRun.EndDirection = eDirection1;
            AddToLevel(currentLevel, currentRun);
            // Example: with base level 0 and current level 2, level 2 closes and currentLevel
            // drops to the nearest lower level that still holds runs.
            if (this.currentLevel > (int)this.embeddingDirection % 2)
                this.CloseLevel();
            currentRun = new BidiRun();
            currentRun.StartDirection = eDirection1;
            currentRun.EndDirection = embeddingDirection;
            currentRun.AddChar(curChar);
        }


        /// <summary>
        /// Moves the level's runs into runCollection, empties the level, and steps currentLevel
        /// down past empty levels. It can reach -1, which ends ResolveText's closing loop.
        /// </summary>
        private void CloseLevel()
        {
            runCollection.AddRunsAt(currentLevel, levels[currentLevel].runs);
            levels[currentLevel] = new RunList();
            while (currentLevel >= 0 && !this.HasRuns(currentLevel))
                currentLevel--;
        }

        /// <summary>
        /// With no open embedding, the pop character simply joins the current run. Otherwise the
        /// current run is stored, CloseEmbedding unwinds the levels, and the pop starts a new run.
        /// </summary>
        private void PopEmbedding(BidiChar curChar)
        {
            if (this.embeddingDepth > 0)
            {
                ElementKind eDirection1 = (ElementKind)(this.currentLevel % 2);

                currentRun.EndDirection = eDirection1;
                AddToLevel(currentLevel, currentRun);
                this.CloseEmbedding();
                currentRun = new BidiRun();
                currentRun.StartDirection = eDirection1;
                currentRun.EndDirection = embeddingDirection;
                currentRun.AddChar(curChar);

                this.embeddingDepth--;

                return;
            }
            else
                currentRun.AddChar(curChar);

        }

        /// <summary>
        /// Flushes levels from the current one downward, stopping after the first flushed level
        /// flagged hasPendingIsolate or once level 0 is reached; level 0 itself is never flushed
        /// here. Empty levels are passed over, and currentLevel ends one below the last level
        /// examined.
        /// </summary>
        private void CloseEmbedding()
        {
            bool flag = false;
            while (!flag && this.currentLevel > 0)
            {
                if (this.HasRuns(currentLevel))
                {
                    flag = levels[currentLevel].hasPendingIsolate;

                    runCollection.AddRunsAt(currentLevel, levels[currentLevel].runs);
                    levels[currentLevel] = new RunList();
                }

                currentLevel--;
            }
        }

        /// <summary>
        /// Visits levels in ascending order up to maxLevel; each level's parity (0 or 1) is the
        /// direction its runs are resolved against.
        /// </summary>
        private void ResolveLevels()
        {
            for (int i = 0; i <= this.maxLevel; i++)
            {
                BidiRun[][] Arr = runCollection.levelRuns;

                if (Arr[i] != null)
                    this.ResolveRuns(Arr[i], (ElementKind)(i % 2));
            }
        }



        /// <summary>
        /// For each run, resets per-run state and walks the characters through the next chain. It
        /// then applies deferred number, bracket and neutral resolution in that order. ResolvePairs
        /// can overwrite bracket ends set by ResolveEuropeanNumbers, and ResolveNeutralRuns reads
        /// whatever kinds both left at span bounds.
        /// </summary>
        private void ResolveRuns(BidiRun[] curLevel, ElementKind _Direction)
        {
            foreach (BidiRun SingleTextRun in curLevel)
            {
                BidiChar First;
                
                if ((First = SingleTextRun.FirstChar) != null)
                {
                    this.ResetRunState(SingleTextRun.StartDirection);

                    // Split is true when the first character's kind is below 15, so no span
                    // opened; TrackNeutralRun then gets one chance on the first processed
                    // character to start one.
                    bool Split = this.StartNeutralRun(First);
                    


                    for (; First != null; First = this.MoveNext(First))
                    {
                        // Tags each character with the innermost open bracket pair at this point;
                        // ResolveEuropeanNumbers and TrackStrongType read it.
                        First.bracketPair = this.currentPair;
                        
                        // The assignment sits inside the condition, so isTerminator is set on
                        // every character, and isInvertedPunctuation only on matches.
                        if(First.isTerminator = this.regExpPuncuations.IsMatch(First.character.ToString() ?? ""))
                            First.isInvertedPunctuation = First.character == '¿' || First.character == '¡';


                        // Newline and Code9 characters skip all type handling and tracking.
                        // Otherwise the handlers run in order and the first to claim the character
                        // stops the rest, with HandleBracket last.
                        if (!HandleNewline(First) && !HandleBoundary(First))
                        {
                            if (!HandleNonSpacingMark(First) && !this.HandleEuropeanNumber(First) && !HandleSeparators(First) && !HandleTerminator(First))
                                this.HandleBracket(First, _Direction);

                            TrackStrongType(First, _Direction);
                            this.TrackNeutralRun(First, Split);

                            // Split applies only to the first processed character of the run.
                            Split = false;

                            // Records the final kind of every processed character, not only strong
                            // ones; the separator, terminator and mark handlers compare against
                            // it.
                            this.lastStrongType = First.bidiType;
                        }

                    }

                    ResolveEuropeanNumbers(_Direction);

                    ResolvePairs(_Direction);
                    
                    this.ResolveNeutralRuns(_Direction, SingleTextRun, this.neutralRuns);
                    
                }
            }
        }


        /// <summary>
        /// afterLeftToRight starts true only for runs starting in Code0, so numbers at the very
        /// start of such a run get queued.
        /// </summary>
        private void ResetRunState(ElementKind baseLevel)
        {
            this.europeanNumbers.Clear();
            this.matchedPairs.Clear();
            this.neutralRuns.Clear();

            this.pairStack = new PairList();

            this.lastStrongType = baseLevel;

            this.afterLeftToRight = baseLevel == ElementKind.Code0;
            this.afterArabicLetter = false;

            this.currentPair = null;

            this.pendingTerminator = null;

            this.lastStrongDirection = baseLevel;
        }

        /// <summary>
        /// Advances along next and sets the successor's previous link on the way, so previous is
        /// valid only for characters already reached in this walk.
        /// </summary>
        BidiChar MoveNext(BidiChar curChar)
        {
            BidiChar before = curChar;

            curChar = curChar.next;

            if (curChar != null)
                curChar.previous = before;

            return curChar;
        }

        /// <summary>
        /// A newline empties the bracket stack and current pair, so brackets never pair across
        /// lines.
        /// </summary>
        bool HandleNewline(BidiChar curChar)
        {
            
            if (curChar.character == '\n')
            {
                curChar.isNewline = true;
                this.currentPair = null;

                this.pairStack.pairs = new BracketPair[0];

                return true;
            }

            return false;
        }

        bool HandleNonSpacingMark(BidiChar curChar)
        {
            if (curChar.bidiType == ElementKind.Code8)
            {
                this.ResolveNonSpacingMark(curChar);

                return true;
            }

            return false;
        }

        /// <summary>
        /// A mark copies the previous processed character's kind, unless that kind was an embedding
        /// or pop kind, in which case the mark becomes OtherNeutral.
        /// </summary>
        private void ResolveNonSpacingMark(BidiChar curChar)
        {
            if (this.lastStrongType == LeftToRightEmbedding ||
                this.lastStrongType == RightToLeftEmbedding ||
                this.lastStrongType == RightToLeftOverride ||
                this.lastStrongType == PopDirectionalFormat)
            {
                curChar.bidiType = OtherNeutral;
            }
            else
            {
                curChar.bidiType = this.lastStrongType;
            }
        }


        bool HandleEuropeanNumber(BidiChar curChar)
        {
            if (curChar.bidiType == ElementKind.Code3)
            {
                this.ResolveEuropeanNumber(curChar);
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// After a Code2 character the number turns into Code4 at once. After a Code0 character it
        /// is queued for ResolveEuropeanNumbers. Otherwise it keeps Code3.
        /// </summary>
        private void ResolveEuropeanNumber(BidiChar currentCID)
        {
            if (this.afterArabicLetter)
            {
                currentCID.bidiType = ElementKind.Code4;
            }

            else if (this.afterLeftToRight)
            {
                this.europeanNumbers.Add(currentCID);
            }
        }

        /// <summary>
        /// A Code7 or Code5 separator keeps number context only when the previous kind is Code3 or
        /// Code4 and the next character has that same kind. Every other case makes it OtherNeutral
        /// and opens a neutral span. Example: Code3, Code7, Code3 gives the separator Code3.
        /// </summary>
        bool HandleSeparators(BidiChar curChar)
        {
            if (curChar.bidiType == ElementKind.Code7 || curChar.bidiType == ElementKind.Code5)
            {
                if (this.lastStrongType == ElementKind.Code3 || this.lastStrongType == ElementKind.Code4)
                {
                    if (curChar.next != null && curChar.next.bidiType == this.lastStrongType)
                    {
                        this.ResolveSeparator(curChar);
                    }
                    else
                    {
                        curChar.bidiType = OtherNeutral;

                        this.OpenNeutralRun(curChar);
                    }
                }
                else
                {
                    curChar.bidiType = OtherNeutral;
                    this.OpenNeutralRun(curChar);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Code5 between two Code4 characters still turns neutral. Otherwise the separator copies
        /// the previous kind and, if that kind is Code3, is queued with the numbers.
        /// </summary>
        private void ResolveSeparator(BidiChar curChar)
        {
            if (curChar.bidiType == ElementKind.Code5 && this.lastStrongType == ElementKind.Code4)
            {
                curChar.bidiType = OtherNeutral;

                this.OpenNeutralRun(curChar);
            }
            else
            {
                curChar.bidiType = this.lastStrongType;

                if (curChar.bidiType == ElementKind.Code3)
                {
                    this.europeanNumbers.Add(curChar);
                }
            }
        }

        bool HandleTerminator(BidiChar curChar)
        {
            if (curChar.bidiType == ElementKind.Code6)
            {
                this.ResolveTerminator(curChar);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Terminators next to a Code3 number become Code3; a streak of terminators waits in
        /// pendingTerminator until its end shows whether a number follows.
        /// </summary>
        private void ResolveTerminator(BidiChar curChar)
        {
            if (this.lastStrongType == ElementKind.Code3 || (curChar.next != null && curChar.next.bidiType == ElementKind.Code3))
            {
                if (this.pendingTerminator != null)
                {
                    // Converts the pending streak up to this character along next links; for
                    // example, pending at index 4 and current at 6 converts 4, 5 and 6.
                    while (this.pendingTerminator.index <= curChar.index)
                    {
                        this.pendingTerminator.bidiType = ElementKind.Code3;
                        this.europeanNumbers.Add(this.pendingTerminator);
                                        
                        this.pendingTerminator = this.pendingTerminator.next;
                    }

                    this.pendingTerminator = null;
                }
                else
                {
                    curChar.bidiType = ElementKind.Code3;
                    this.europeanNumbers.Add(curChar);
                }
            }
            else
            {
                // The streak never reached a number: walk back through the Code6 characters making
                // them neutral, then open a span from where the walk stopped.
                if (this.pendingTerminator != null)
                {
                    while (curChar != null && curChar.bidiType == ElementKind.Code6)
                    {
                        curChar.bidiType = OtherNeutral;
                        curChar = curChar.previous;
                    }

                    this.OpenNeutralRun(curChar ?? this.pendingTerminator);
                    this.pendingTerminator = null;
                }
                else
                {
                    // Starts a streak when the next character is a number or another terminator;
                    // otherwise this lone terminator turns neutral.
                    if (curChar.next != null && (curChar.next.bidiType == ElementKind.Code3 || curChar.next.bidiType == ElementKind.Code6))
                    {
                        this.pendingTerminator = curChar;
                    }
                    else
                    {
                        curChar.bidiType = OtherNeutral;
                        this.OpenNeutralRun(curChar);
                    }
                }
            }
        }


        /// <summary>
        /// Queued numbers still of kind Code3 become Code0 and are flagged isResolved; entries
        /// changed since queueing are skipped. In an active bracket pair on a Code0 level, both
        /// brackets and the pair's resolvedType also become Code0.
        /// </summary>
        private void ResolveEuropeanNumbers(ElementKind direction)
        {
            foreach (BidiChar curCID in this.europeanNumbers)
            {
                if (curCID.bidiType == ElementKind.Code3)
                {
                    curCID.isResolved = true;
                    curCID.bidiType = ElementKind.Code0;

                    if (curCID.bracketPair != null && curCID.bracketPair.isActive && direction == ElementKind.Code0)
                    {
                        BracketPair currentSPlit = curCID.bracketPair;
                        BidiChar beforeSplit = curCID.bracketPair.opening;
                        BidiChar afterSplit = curCID.bracketPair.closing;

                        ElementKind resLevel = ElementKind.Code0;

                        afterSplit.bidiType = resLevel;
                        currentSPlit.resolvedType = beforeSplit.bidiType = resLevel;
                    }
                }
            }

        }

        /// <summary>
        /// Kinds above 29 are treated as brackets. Below 150, even kinds open and odd kinds close
        /// against an opener one lower. From 150 up, a kind opens unless the newest open pair has
        /// the same kind, in which case it closes that pair.
        /// </summary>
        bool HandleBracket(BidiChar chr, ElementKind direction)
        {
            if ((int)chr.bidiType > 29)
            {
                // The bracket is skipped (returns false) only when the previous character in text
                // order is flagged isLowLevel and the next has a kind below 2; at either end of
                // the text it is always handled.
                if (chr.sequencePrevious == null || chr.sequenceNext == null ||
                    chr.sequenceNext.bidiType == ElementKind.Code15 ||
                    !chr.sequencePrevious.isLowLevel || (int)chr.sequenceNext.bidiType >= 2)
                {
                    if ((int)chr.bidiType < 150 ? (int)chr.bidiType % 2 == 0 : this.pairStack.pairs.Length == 0 ||
                        !(this.pairStack.pairs[0].opening.bidiType == chr.bidiType))
                    {
                        this.pairStack.PushPair(chr);
                        this.currentPair = this.pairStack.pairs[0];
                        // closingType snapshots the strong direction seen before the opener;
                        // ResolvePairs falls back to it.
                        this.currentPair.closingType = this.lastStrongDirection;
                    }
                    else
                    {
                        // A closer that finds no opener leaves the stack unchanged and is still
                        // reported as handled.
                        BracketPair CurrentObj = (int)chr.bidiType < 150 ? this.pairStack.TakeAdjacentPair(chr) : this.pairStack.TakeMatchingPair(chr);

                        if (CurrentObj != null)
                        {
                            this.matchedPairs.Add(CurrentObj);

                            CurrentObj.isActive = true;
                            CurrentObj.opening.isEndOfRun = true;
                            CurrentObj.closing.isStartOfRun = true;

                            CurrentObj.opening.bracketPair = CurrentObj;
                            CurrentObj.closing.bracketPair = CurrentObj;
                        }

                        this.currentPair = this.pairStack.pairs.Length != 0 ? this.pairStack.pairs[0] : null;

                        if (CurrentObj != null)
                        {
                            // Links the closed pair to the one still enclosing it. If the pair
                            // already resolved to the level direction, that direction is pushed to
                            // every enclosing pair along next.
                            CurrentObj.next = this.currentPair;
                            CurrentObj.isMatched = (direction == CurrentObj.resolvedType);

                            if (CurrentObj.isMatched)
                            {
                                while (CurrentObj.next != null)
                                {
                                    CurrentObj = CurrentObj.next;
                                    CurrentObj.resolvedType = direction; // pass correct direction to the children
                                }

                                this.lastStrongDirection = direction;
                            }
                        }

                    }

                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Updates the number flags and lastStrongDirection from strong kinds: Code2 sets
        /// afterArabicLetter, Code0 and Code1 clear it, and only Code0 sets afterLeftToRight. A
        /// strong character inside a pair records its kind as the pair's resolvedType. Code2 does
        /// so only on a Code1 level, and records Code1.
        /// </summary>
        void TrackStrongType(BidiChar curChr, ElementKind direction)
        {

            if (curChr.bidiType == ElementKind.Code2)
            {
                this.afterArabicLetter = true;
                this.afterLeftToRight = false;
                this.lastStrongDirection = curChr.bidiType;

                if (direction == ElementKind.Code1)
                {
                    if (curChr.bracketPair != null)
                        curChr.bracketPair.resolvedType = ElementKind.Code1;
                }
            }
            else if ((int)curChr.bidiType < 2)
            {
                this.afterArabicLetter = false;

                if ((int)curChr.bidiType == 0)
                    this.afterLeftToRight = true;
                else
                    this.afterLeftToRight = false;

                if (curChr.bracketPair != null)
                {
                    // When the kind equals the level direction, the pair and every enclosing pair
                    // along next take that direction.
                    curChr.bracketPair.isMatched = direction == curChr.bidiType;
                    curChr.bracketPair.resolvedType = curChr.bidiType;

                    if (curChr.bracketPair.isMatched)
                    {
                        BracketPair pair = curChr.bracketPair;

                        while (pair.next != null)
                        {
                            pair = pair.next;
                            pair.resolvedType = direction;
                        }
                    }
                }

                this.lastStrongDirection = curChr.bidiType;
            }
        }
        
        /// <summary>
        /// Sets both brackets of each matched pair. They take the level direction when the pair
        /// resolved to it, else closingType if set, else resolvedType if set; Code163 counts as
        /// unset. Example: resolvedType Code1 and closingType Code0 on a Code0 level give Code0.
        /// </summary>
        private void ResolvePairs(ElementKind currentLevel)
        {
            foreach (BracketPair split in this.matchedPairs)
            {
                if (split.resolvedType == currentLevel)
                {
                    split.opening.bidiType = currentLevel;
                    split.closing.bidiType = currentLevel;
                }
                else
                {
                    if (split.resolvedType != ElementKind.Code163 && split.closingType != ElementKind.Code163)
                    {
                        split.opening.bidiType = split.closingType;
                        split.closing.bidiType = split.closingType;
                    }
                    else if (split.resolvedType != ElementKind.Code163)
                    {
                        split.opening.bidiType = split.resolvedType;
                        split.closing.bidiType = split.resolvedType;
                    }
                    else if (split.closingType != ElementKind.Code163)
                    {
                        split.opening.bidiType = split.closingType;
                        split.closing.bidiType = split.closingType;
                    }
                }
            }
        }

        /// <summary>
        /// Opens a span when the run's first character has a kind of 15 or more, the range these
        /// span methods treat as neutral; returns true when no span was opened.
        /// </summary>
        bool StartNeutralRun(BidiChar curChar)
        {
            this.neutralRun = (int)curChar.bidiType >= 15 ? new BracketPair(curChar) : null;

            if (this.neutralRun != null)
                this.neutralRun.closing = curChar.next;

            return this.neutralRun == null;
        }

        /// <summary>
        /// Opens a span at the character just before a neutral and closes it at the first following
        /// non-neutral, so each recorded span runs between two non-neutral bounds. At the end of
        /// the chain it closes on the last character.
        /// </summary>
        private void TrackNeutralRun(BidiChar curChar, bool Split)
        {
            if (Split)
                this.neutralRun = (int)curChar.bidiType >= 15 ? new BracketPair(curChar) : null;


            if (curChar.next != null && (int)curChar.next.bidiType >= 15)
            {
                if (this.neutralRun == null)
                {
                    this.neutralRun = new BracketPair(curChar);
                    this.neutralRun.closing = curChar;
                }

            }
            else
            {
                if (this.neutralRun != null)
                {
                    if (curChar.next != null)
                        this.neutralRun.closing = curChar.next;
                    else
                        this.neutralRun.closing = curChar;

                    this.neutralRuns.Add(this.neutralRun);

                    this.neutralRun = null;
                }
            }
        }

        /// <summary>
        /// Called when a separator or terminator turns OtherNeutral mid-walk. If no span is open,
        /// it starts one at the previous character, and TrackNeutralRun can then close it.
        /// </summary>
        private void OpenNeutralRun(BidiChar curChar)
        {
            if (this.neutralRun == null)
            {
                if (curChar.previous != null)
                {
                    this.neutralRun = new BracketPair(curChar.previous);
                    this.neutralRun.closing = curChar.previous;
                }
                else
                {
                    this.neutralRun = new BracketPair(curChar);
                    this.neutralRun.closing = curChar;
                }
            }
        }


        /// <summary>
        /// Tries each span: if every character from its start to the closing index is neutral, all
        /// of them get one kind taken from the bounds. Neutral bounds fall back to the run's start
        /// and end directions. Equal bounds of 2 or less give that kind, with 2 mapped to 1; a
        /// bound of 3 or 4 gives Code1; otherwise the level direction.
        /// </summary>
        private void ResolveNeutralRuns(ElementKind _Direction, BidiRun SingleTextRun, System.Collections.Generic.List<BracketPair> splits)
        {
            foreach (BracketPair curSplit in splits)
            {
                int StartDir = (int)curSplit.opening.bidiType;
                BidiChar runStart = StartDir >= 15 ? curSplit.opening : curSplit.opening.next;


                System.Collections.Generic.List<BidiChar> NeutralCharsForUnderlinedRuns =
                        this.CollectNeutrals(runStart, curSplit.closing.index);

                if (NeutralCharsForUnderlinedRuns != null && NeutralCharsForUnderlinedRuns.Count > 0)
                {
                    int StopDir = (int)curSplit.closing.bidiType;

                    StartDir = StartDir >= 15 ? (int)SingleTextRun.StartDirection : StartDir;

                    StopDir = StopDir >= 15 ? (int)SingleTextRun.EndDirection : StopDir;

                    ElementKind NeutralChar = _Direction;

                    // Example: two Code2 bounds give StartDir = StopDir = 2, so both bounds and
                    // the neutrals inside become Code1.
                    if (StartDir == StopDir && StartDir <= 2)
                    {
                        curSplit.opening.bidiType = (ElementKind)(StartDir == 2 ? 1 : StartDir);
                        curSplit.closing.bidiType = (ElementKind)(StopDir == 2 ? 1 : StopDir);

                        NeutralChar = curSplit.opening.bidiType;
                    }
                    else if (StartDir == 3 || StartDir == 4 || StopDir == 3 || StopDir == 4)
                    {
                        NeutralChar = ElementKind.Code1;
                    }


                    foreach (BidiChar cur in NeutralCharsForUnderlinedRuns)
                    {
                        cur.bidiType = NeutralChar;
                    }



                    continue;
                }



                // The span held non-neutral characters, so it is cut into inner neutral spans that
                // are resolved recursively.
                System.Collections.Generic.List<BracketPair> Helper = new System.Collections.Generic.List<BracketPair>();

                BidiChar curChar = curSplit.opening;

                // An inner span that begins on a neutral opens from the run's first character.
                BracketPair innerRun = (int)curChar.bidiType >= 15 ? new BracketPair(SingleTextRun.FirstChar) : null;

                if (innerRun != null)
                    innerRun.closing = curChar.next;

                for (; curChar.next != null && curChar.index <= curSplit.closing.index;
                     curChar = curChar.next)
                {
                    if (curChar.next != null && (int)curChar.next.bidiType >= 15)
                    {
                        if (innerRun == null)
                        {
                            innerRun = new BracketPair(curChar);
                            innerRun.closing = curChar;
                        }
                    }
                    else if (innerRun != null)
                    {
                        if (curChar.next != null)
                            innerRun.closing = curChar.next;
                        else
                            innerRun.closing = curChar;

                        Helper.Add(innerRun);

                        innerRun = null;
                    }

                }

                if (Helper.Count > 0)
                    this.ResolveNeutralRuns(_Direction, SingleTextRun, Helper);
            }

        }



        /// <summary>
        /// Returns every character from curChar through stopIndex when all before the stop have a
        /// kind of 15 or more; the stop character is added only if it is neutral too. Returns null
        /// as soon as a lower kind appears, or when curChar is null. stopIndex must be reachable
        /// along next.
        /// </summary>
        private System.Collections.Generic.List<BidiChar> CollectNeutrals(BidiChar curChar, int stopIndex)
        {
            if (curChar != null)
            {
                System.Collections.Generic.List<BidiChar> NeutralCharsForUnderlinedRuns =
                        new System.Collections.Generic.List<BidiChar>();

                while (curChar.index != stopIndex)
                {
                    if ((int)curChar.bidiType < 15)
                        return null;
                    else
                        NeutralCharsForUnderlinedRuns.Add(curChar);

                    curChar = curChar.next;
                }

                if ((int)curChar.bidiType >= 15)
                    NeutralCharsForUnderlinedRuns.Add(curChar);

                return NeutralCharsForUnderlinedRuns;
            }

            return null;
        }

        /// <summary>
        /// Kinds 10 to 14 collapse to Code9, both for this character and in advance for the next;
        /// returns true for Code9, so ResolveRuns skips all further handling. Also records
        /// isLowLevel (kind 2 or less), which HandleBracket checks on the following character.
        /// </summary>
        bool HandleBoundary(BidiChar curChr)
        {
            if ((int)curChr.bidiType >= 10 && (int)curChr.bidiType <= 14)
                curChr.bidiType = ElementKind.Code9;


            bool Split = curChr.bidiType == ElementKind.Code9;

            // Converting the next character ahead of time means it is already Code9 when the walk
            // reaches it.
            if (curChr.next != null && (int)curChr.next.bidiType >= 10 && (int)curChr.next.bidiType <= 14)
                curChr.next.bidiType = ElementKind.Code9;


            curChr.isLowLevel = (int)curChr.bidiType <= 2;

            return Split;
        }
    }
}
