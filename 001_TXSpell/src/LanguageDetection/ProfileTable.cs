namespace LanguageDetection
{
    /// <summary>
    /// Groups starts as an empty array, not null, so it can be enumerated before anything is
    /// assigned.
    /// </summary>
    internal class Category
    {
        private string name = "";
        private Group[] groups = new Group[0];

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        public Group[] Groups
        {
            get { return this.groups; }
            set { this.groups = value; }
        }

    }

    /// <summary>
    /// Entries likewise starts empty rather than null.
    /// </summary>
    internal class Group
    {
        private string name = "";
        private LanguageEntry[] entries = new LanguageEntry[0];

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the entries.
        /// </summary>
        public LanguageEntry[] Entries
        {
            get { return this.entries; }
            set { this.entries = value; }
        }
    }

	internal class ProfileTable
    {
        /// <summary>
        /// A jagged array: each row may hold a different number of categories.
        /// </summary>
        internal Category[][] profiles;

        internal bool isComplete;

        internal bool isSorted;

        internal bool IsUniversal;
    }
}
