using System;
using System.Collections.Generic;
using NorvoZo.Proofing;

namespace LanguageDetection
{
	[Serializable]
    internal class LanguageEntry
    {
        private int languageId;

        private double score;

        /// <summary>
        /// Gets or sets the language code identifier for a solution.
        /// </summary>
        public int LanguageId
        {
            get { return this.languageId; }
            set { this.languageId = value; }
        }

        private double weight;

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        public double Weight
        {
            get { return this.weight; }
            set { this.weight = value; }
        }

        /// <summary>
        /// Gets or sets the score.
        /// </summary>
        public double Score
        {
            get { return this.score; }
            set { this.score = value; }
        }


        internal LanguageType languageType;

        /// <summary>
        /// Initializes a new instance of the LanguageEntry class.
        /// </summary>
        internal LanguageEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the LanguageEntry class
        /// </summary>
        /// <param name="codeIdentifier">Language code identifier.</param>
        /// <param name="score">Score of the current solution.</param>
        internal LanguageEntry(int codeIdentifier, double score)
        {
            this.languageId = codeIdentifier;
            this.score = score;

            // Only this constructor derives languageType; the parameterless constructor and the
            // LanguageId setter leave it as it is, so it can disagree with the id.
            this.languageType = NorvoZo.Proofing.Helper.GetLanguageType(languageId);
        }

        internal bool isEnabled = true;

    }


    
    internal class LanguageEntryComparer : IComparer<LanguageEntry>
    {
        public int Compare(LanguageEntry x, LanguageEntry y)
        {
            // Negated so that sorting puts the highest score first; Weight plays no part, and NaN
            // scores sort last.
            return -(x.Score.CompareTo(y.Score));
        }
    }
}
