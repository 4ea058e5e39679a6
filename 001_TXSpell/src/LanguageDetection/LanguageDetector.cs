/*
 * Runs language detection over a linked sequence of bidi characters, feeding each character to one
 * of two DirectionScopeBuilder instances chosen by its bidi type. Detect resets all state, then
 * walks sequenceNext. When IsIncremental is set and the direction changes, both builders close
 * their words and open scopes at the switch point, and the state count is carried over so they
 * stay aligned. At the end, it returns either the active builder's result paired with an empty
 * collection, or both builders' results.
 */
using System;
using System.Collections.Generic;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// Detects the language scopes of a text, keeping separate builders for the two reading directions.
    /// </summary>
    internal class LanguageDetector
    {
        internal LanguageRecognizer Host;

        private int textPos;
        private bool hasSwitched;
        internal bool IsIncremental;
        private DirectionScopeBuilder primaryBuilder;
        private DirectionScopeBuilder secondaryBuilder;
        private DirectionScopeBuilder activeBuilder;
        private ScopeBuilder scopeBuilder = new ScopeBuilder();
        private List<TextState> sentences = new List<TextState>();
        private LanguageScopeCollection scope = new LanguageScopeCollection();
        private int[] supportedLcids = new int[0];
        private LanguageResolver languageResolver = new LanguageResolver();
        /// <summary>
        /// Used before the first character is classified and for the result of an empty input.
        /// </summary>
        private ElementKind currentKind = ElementKind.Code163;
        /// <summary>
        /// Number of text states the active builder must hold; it is shared between the builders so
        /// a paragraph started in one direction appears in the other.
        /// </summary>
        private int stateCount = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        internal LanguageDetector(LanguageRecognizer host)
        {
            this.Host = host;
        }

        /// <summary>
        /// Replaces both builders on each Detect so nothing from an earlier text survives. The
        /// builders read Host during construction.
        /// </summary>
        private void Reset()
        {
            scopeBuilder.Reset();
            textPos = 0;
            sentences.Clear();
            currentKind = ElementKind.Code163;
            supportedLcids = Host.GetSupportedLcids();
            primaryBuilder = new DirectionScopeBuilder(this, ElementKind.Code0);
            hasSwitched = false;
            secondaryBuilder = new DirectionScopeBuilder(this, ElementKind.Code1);
            stateCount = 1;
            languageResolver = new LanguageResolver();
            scope = new LanguageScopeCollection();
            scopeBuilder = new ScopeBuilder();
            primaryBuilder.Reset();
            secondaryBuilder.Reset();

            // At this point activeBuilder may still be a builder left over from the previous run.
            if (activeBuilder != null)
            {
                activeBuilder.Reset();
            }
        }

        /// <summary>
        /// EndAt in each builder only closes a scope when end is -1 or that builder's last state
        /// index.
        /// </summary>
        internal void ShiftRange(int start, int end)
        {
            primaryBuilder.EndAt(start, end);
            secondaryBuilder.EndAt(start, end);
        }

        /// <summary>
        /// Walks the character sequence and returns the detected language scopes.
        /// </summary>
        internal LanguageScopeCollection Detect(BidiChar c)
        {
            // A null input yields a single zero-length scope.
            if (c == null)
            {
                LanguageScopeCollection empty = new LanguageScopeCollection();
                empty.AppendScope(new LanguageScope(0, 0, new Segment(null), ElementKind.Code163));
                return empty;
            }

            Reset();
            int end = 0;
            int offset = 0;
            currentKind = GetScriptKind(c);
            // The first character's direction picks the starting builder.
            activeBuilder = currentKind == ElementKind.Code0 ? primaryBuilder : secondaryBuilder;

            while (c != null)
            {
                if (IsIncremental)
                {
                    ElementKind kind = GetScriptKind(c);
                    if (currentKind != kind)
                    {
                        currentKind = kind;
                        hasSwitched = true;
                        int previousCount;
                        // The outgoing builder closes at c and opens a scope of the new kind, then
                        // the incoming builder does the same. The larger of the two counts is kept
                        // so that a pending paragraph in either builder creates a state.
                        activeBuilder.CompleteWord(c, out previousCount);
                        activeBuilder.AddLanguageScope(c, currentKind, false);
                        activeBuilder = currentKind == ElementKind.Code0 ? primaryBuilder : secondaryBuilder;
                        activeBuilder.CompleteWord(c, out stateCount);
                        activeBuilder.AddLanguageScope(c, currentKind, false);
                        stateCount = Math.Max(stateCount, previousCount);
                    }
                }
                // The offset is threaded through successive calls.
                offset = activeBuilder.ProcessToken(c, offset, stateCount, out stateCount);
                end = c.index;
                c = c.sequenceNext;
            }

            // Without a switch only one builder holds data, so the other side is an empty
            // collection.
            if (!hasSwitched)
            {
                LanguageScopeCollection other = new LanguageScopeCollection();
                return new LanguageScopeCollection(activeBuilder.Build(end, true), other);
            }

            // Only the builder that is active at the end closes its final scope at end; the other
            // was closed at the last switch.
            LanguageScopeCollection primary = primaryBuilder.Build(end, currentKind == ElementKind.Code0);
            LanguageScopeCollection secondary = secondaryBuilder.Build(end, currentKind == ElementKind.Code1);
            return new LanguageScopeCollection(primary, secondary);
        }

        private ElementKind GetScriptKind(BidiChar c)
        {
            // Code1, Code2 and Code4 map to Code1; every other type maps to Code0.
            if (c.bidiType == ElementKind.Code1 || c.bidiType == ElementKind.Code2 || c.bidiType == ElementKind.Code4)
            {
                return ElementKind.Code1;
            }
            return ElementKind.Code0;
        }
    }
}
