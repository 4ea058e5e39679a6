/*
 * Holds the state of the language-recognition engine: which internal language codes are enabled,
 * the per-slot profile tables, and the objects that split a text into language scopes. SetCultures
 * and GetCultures convert between culture LCIDs and internal codes, mapping LCID 31770 to 87 and
 * 1154 to 88 and back again, while GetSupportedLcids reports the enabled internal codes. On its
 * first call, GetLanguageScopes loads the shared slots 25 and 26. It then clears the completion
 * flags of slots 0–24, resolves text direction with a fresh BidiResolver and passes the result to
 * the detector. TextState and SentenceBlock hold working data for one text, and each block can
 * point back to its state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text;
using NorvoZo.Proofing;

namespace LanguageDetection
{
    /// <summary>
    /// Working data for one run of text: its blocks, the scopes found so far and their statistics.
    /// The constructor seeds Blocks with the starting block, so Blocks is never empty after
    /// construction.
    /// </summary>
    internal class TextState
    {
        internal bool HasChanges;
        internal ElementKind Direction;
        internal int Position;
        internal LanguageScope CurrentScope;

        internal List<SentenceBlock> Blocks = new List<SentenceBlock>();
        internal List<LanguageScope> Scopes = new List<LanguageScope>();
        internal SegmentCollection Stats = new SegmentCollection();

        internal double[] Weights = new double[89];

        internal int[] Counts = new int[9];
        internal double[] Totals = new double[9];

        internal List<LanguageScope> PendingScopes = new List<LanguageScope>();

        internal TextState(SentenceBlock p_oBlock, ElementKind p_eDirection, int p_iPosition)
        {
            Blocks.Add(p_oBlock);
            this.Direction = p_eDirection;
            this.Position = p_iPosition;
        }

        /// <summary>
        /// Makes the scope current and queues it in PendingScopes; the scope is not added to Scopes
        /// here.
        /// </summary>
        internal void AddScope(LanguageScope p_oScope)
        {
            this.CurrentScope = p_oScope;

            this.PendingScopes.Add(p_oScope);
        }
    }

    /// <summary>
    /// One numbered block of words; State links back to the TextState it belongs to.
    /// </summary>
    internal class SentenceBlock
    {
        internal int Index;
        internal TextState State;

        internal List<WordElement> Items = new List<WordElement>();

        internal SentenceBlock(int p_iIndex)
        {
            this.Index = p_iIndex;
        }
    }

    internal class LanguageRecognizer
    {
        bool bIsInitialized = false;

        LanguageDetector detector;
        BidiResolver bidiResolver;

        /// <summary>
        /// Supplies the localized message that SetCultures appends to the culture's native name
        /// when it rejects a culture.
        /// </summary>
        ResourceManager rm = new ResourceManager(typeof(NorvoZo.Proofing.TXSpell));

        internal EngineData Data = new EngineData();

        // all languages which are supported by this version (also the langugaes for earmarking)
        int[][] aaiSupportedLanguages = new int[][] {
         new int[] {1, 21}, new int[] { 2, 14 }, new int[] {3, 0}, new int[] { 5, 0 }, new int[] { 6, 0 }, new int[] { 7, 0 }, new int[] { 8, 13 }, new int[] { 9, 0 }, new int[] { 10, 0 }, new int[] { 12, 0 }, 
         new int[] { 13, 20 }, new int[] { 16, 0 }, new int[] { 19, 0 }, new int[] { 20, 0 }, new int[] { 21, 0 }, new int[] { 22, 0 }, new int[] { 24, 0 }, new int[] { 25, 14 }, new int[] { 26, 0 }, new int[] { 27, 0 }, 
        new int[] { 29, 0 }, new int[] { 32, 22 }, new int[] { 34, 14 }, new int[] { 35, 14 }, new int[] { 36, 0 }, new int[] { 37, 0 }, new int[] { 39, 0 }, new int[] { 41, 21 }, new int[] { 42, 24 }, 
        new int[] { 43, 19 }, new int[] { 54, 0 }, new int[] { 86, 0 }, new int[] { 87, 14 }, new int[] { 88, 0 } };

        // all supported languages 
        int[] siteLanguages = new int[] { 1, 2, 3, 5, 6, 7, 8, 9, 10, 12, 13, 16, 19, 20, 21, 22, 24, 25, 26, 27, 29, 
        32, 34, 35, 36, 37, 39, 41, 42, 43, 54, 86, 31770, 1154 };

        /// <summary>
        /// Enables internal codes 1, 7, 9, 10, 12, 22 and 25 by default. It gives each of the 89
        /// internal codes a 25-entry forward and backward flag row and creates slots 0–24; slots 25
        /// and 26 stay null until Init runs.
        /// </summary>
        internal LanguageRecognizer()
        {
            Data.EnabledLcids.AddRange(new int[] { 1, 7, 9, 10, 12, 22, 25 });
                        
            foreach (int lang in Data.EnabledLcids)
                Data.LcidEnabled[lang] = true;

            // BackwardFlags and ForwardFlags both have 89 rows, so one loop fills both.
            for (int i = 0; i < Data.BackwardFlags.Length; i++)
            {
                Data.BackwardFlags[i] = new bool[25];
                Data.ForwardFlags[i] = new bool[25];
            }

            for (int i = 0; i < 25; i++)
            {
                Data.Slots[i] = new LanguageSlot(i, this);
            }

            detector = new LanguageDetector(this);
            bidiResolver = new BidiResolver(this);
        }

        /// <summary>
        /// Returns one culture per entry of EnabledLcids, in that order. Codes below 87 are used
        /// directly as LCIDs, 87 becomes 31770 and any code above 87 becomes 1154, which reverses
        /// the mapping done in SetCultures.
        /// </summary>
        internal CultureInfo[] GetCultures()
        {
            List<CultureInfo> lstSelectedLanguages = new List<CultureInfo>();
            for (int i = 0; i < Data.EnabledLcids.Count; i++)
            {
                int lcid = Data.EnabledLcids[i];

                if (lcid < 87)
                {
                    lstSelectedLanguages.Add(new CultureInfo(lcid));
                }
                else if (lcid == 87)
                {                    
                    lstSelectedLanguages.Add(new CultureInfo(31770));
                }
                else //get 88 earmarked lcid from genuine lcid 1154
                {
                    lstSelectedLanguages.Add(new CultureInfo(1154));
                }
            }

            return lstSelectedLanguages.ToArray();
        }

        /// <summary>
        /// Replaces the enabled set. Null entries are skipped. A culture whose LCID is not in
        /// siteLanguages throws ArgumentException, and the cultures accepted before it stay
        /// enabled. A culture passed twice is added twice to EnabledLcids.
        /// </summary>
        internal void SetCultures(CultureInfo[] p_aLanguages)
        {
            // set all flags to false
            Data.LcidEnabled = new bool[89];

            Data.EnabledLcids.Clear();
            foreach (CultureInfo culture in p_aLanguages)
            {
                if (culture != null)
                {
                    int lcid = culture.LCID;
                    bool bLanguageIsValid = false;

                    // check for valid language
                    foreach (int item in siteLanguages)
                    {
                        // Example: a culture with LCID 31770 matches siteLanguages, is stored as
                        // internal code 87 and sets LcidEnabled[87] to true.
                        if (item == lcid)
                        {
                            // spezial handling for the earmarked languages
                            if (lcid == 31770)
                                lcid = 87;
                            else if (lcid == 1154)
                                lcid = 88;

                            Data.EnabledLcids.Add(lcid);
                            Data.LcidEnabled[lcid] = true;
                            bLanguageIsValid = true;
                            break;
                        }
                    }

                    if (bLanguageIsValid == false)
                        throw new ArgumentException(culture.NativeName + rm.GetString("ERR_NOT_SUPPORTED_LANGUAGE"));
                }
            }
        }

        internal LanguageScopeCollection GetLanguageScopes(TXSpell p_cSpell, string p_sText)
        {
            // Init must run first because it creates slots 25 and 26. After that, slots 0–24 are
            // marked unsorted and incomplete, so every call starts from the same flags.
            Init(p_cSpell);

            for (int i = 0; i < 25; i++)
            {
                Data.Slots[i].Status.IsSorted = false;
                Data.Slots[i].Status.IsComplete = false;
                Data.Slots[i].Status.Tables[0].isComplete = false;
                Data.Slots[i].Status.Tables[0].isSorted = false;
            }

            // The resolver is recreated on each call, so no direction state from an earlier text
            // carries over.
            bidiResolver = new BidiResolver(this);
            BidiChar first = bidiResolver.ResolveText(p_sText);
            // Incremental detection is switched on only when the resolver found right-to-left
            // text.
            detector.IsIncremental = bidiResolver.containsRtl;

            return detector.Detect(first);
        }

        /// <summary>
        /// Walks codes 1–88 in ascending order, so the result is sorted whatever order SetCultures
        /// received. Codes 87 and 88 are returned as they are, not as their culture LCIDs.
        /// </summary>
        internal int[] GetSupportedLcids()
        {
            List<int> lstLcids = new List<int>();
            for (int lcid = 1; lcid <= 88; lcid++)
            {
                if (Data.LcidEnabled[lcid])
                    lstLcids.Add(lcid);
            }

            return lstLcids.ToArray();
        }

        /// <summary>
        /// Initializes the empty hashes
        /// </summary>
        void Init(TXSpell p_cSpell)
        {
            // Runs once per instance and later calls return at once, so a path that changes after
            // the first call is not picked up.
            if (!bIsInitialized)
            {
                Data.Stage = 2;
                Data.RecognitionDirectory = p_cSpell.LanguageRecognitionDirectoryFullPath;

                Data.Slots[25] = new LanguageSlot(25, this);
                // Slot 25 is filled by Load, and slot 26 by LoadMerged.
                Data.Slots[25].Load();

                Data.Slots[26] = new LanguageSlot(26, this);
                Data.Slots[26].LoadMerged();

                bIsInitialized = true;
            }
        }

        /// <summary>
        /// Finds the first row of aaiSupportedLanguages whose first column matches and returns its
        /// second column. For example, 8 yields 13 and 3 yields 0, while a code not in the table
        /// yields -1.
        /// </summary>
        int GetMappedLanguage(int p_iLanguageCode)
        {
            for (int i = 0; i < aaiSupportedLanguages.Length; i++)
            {
                if (aaiSupportedLanguages[i][0] == p_iLanguageCode)
                    return aaiSupportedLanguages[i][1];
            }
            return -1;
        }

        /// <summary>
        /// Engine state shared through the recognizer's Data field. LcidEnabled, ForwardFlags and
        /// BackwardFlags are indexed by internal code 0–88. Slots has 27 entries: 0–24 come from
        /// the constructor and 25–26 from Init.
        /// </summary>
        internal class EngineData
        {
            internal int Stage;
            internal WordTrieNode Recognizer;
            internal ElementKind[] Directions;
            internal string RecognitionDirectory = "";

            internal bool[] LcidEnabled = new bool[89];

            internal bool[][] ForwardFlags = new bool[89][];
            internal bool[][] BackwardFlags = new bool[89][];

            internal List<int> EnabledLcids = new List<int>();

            internal LanguageSlot[] Slots = new LanguageSlot[27];
        }
    }
}
