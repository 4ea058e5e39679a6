namespace NorvoZo.Proofing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Resources;

    /// <summary>
    /// Represents a collection of dialog buttons
    /// </summary>
    public sealed class DialogButtonCollection : CollectionBase, IEnumerable, IEnumerator
    {
        #region fields
        
        /// <summary>
        /// While set, Add, AddRange, Remove, RemoveAt and Clear throw ArgumentException and leave
        /// the list unchanged. Indexing and enumeration still work.
        /// </summary>
        internal bool isLockedBySpellCheck = false;
        private ResourceManager resourceManager = null;
        /// <summary>
        /// Used only by Current, MoveNext and Reset. -1 means before the first item. foreach goes
        /// through GetEnumerator, which uses CollectionBase's own enumerator and never touches this
        /// index.
        /// </summary>
        private int currentIndex = -1;

        internal DialogButtonCollection()
        {
            this.resourceManager = new ResourceManager(typeof(TXSpell));
        }

        #endregion

        #region methods

        /// <summary>
        /// Gets a dialog button at a specified position in the collection
        /// </summary>
        /// <param name="number">Position of the dialog button in the collection</param>
        /// <returns>The requested dialog button</returns>
        public DialogButton this[int number]
        {
			get
			{
				return (DialogButton)this.List[number];
			}
        }

		/// <summary>
		/// Adds a dialog button to the collection
		/// </summary>
		/// <param name="button">The dialog button to add</param>
		/// <returns>The index of the added item</returns>
		public int Add(DialogButton button)
		{
			if (!this.isLockedBySpellCheck)
			{
				return this.List.Add(button);
			}
			// The message comes from the TXSpell resources, so it follows the UI culture.
			throw new ArgumentException(this.resourceManager.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
		}

        /// <summary>
        /// Adds a range of dialog buttons to the collection
        /// </summary>
        /// <param name="collection">An IEnumerator collection of dialog buttons</param>
        public void AddRange(IEnumerable<DialogButton> collection)
        {
            // The lock is checked once, before the loop. If the list rejects an element partway
            // through, the elements added before it stay in the list.
            if (!this.isLockedBySpellCheck)
            {
                foreach (DialogButton b in collection)
                {
                    this.List.Add(b);
                }
            }
            else
            {
                throw new ArgumentException(this.resourceManager.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
            }
        }

		/// <summary>
		/// Removes a dialog button to the collection
		/// </summary>
		/// <param name="button">The dialog button to remove</param>
		public void Remove(DialogButton button)
		{
			if(!this.isLockedBySpellCheck)
			{
				this.List.Remove(button);
			}
			else
			{
				throw new ArgumentException(this.resourceManager.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

        /// <summary>
        /// Removes a dialog button at a specified position to the collection
        /// </summary>
        /// <param name="index">The position of the dialog button to remove in the collection</param>
		public void RemoveAt(int index)
		{
			if(!this.isLockedBySpellCheck)
			{
				this.List.RemoveAt(index);
			}
			else
			{
				throw new ArgumentException(this.resourceManager.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

		/// <summary>
		/// Clears the collection
		/// </summary>
        public void Clear()
		{
			if(!this.isLockedBySpellCheck)
			{
				this.List.Clear();
			}
			else
			{
				throw new ArgumentException(this.resourceManager.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
        }

        /// <summary>
        /// Returns CollectionBase's enumerator, not this instance, so MoveNext, Current and Reset
        /// here are separate from foreach.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
        
        #region IEnumerator

        /// <summary>
        /// Gets the current element in the collection. 
        /// </summary>
        public Object Current
        {
            get
            {
                // At -1, or at or past Count, the list throws ArgumentOutOfRangeException. That
                // exception is turned into the InvalidOperationException that IEnumerator.Current
                // is expected to throw.
                try
                {
                    return this.List[this.currentIndex];
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Advances the enumerator to the next element of the collection. 
        /// </summary>
        /// <returns>
        /// True if the enumerator was successfully advanced to the next element; 
        /// false if the enumerator has passed the end of the collection.
        /// </returns>
		public Boolean MoveNext()
		{
			// The index keeps growing on repeated calls past the end, so the result stays false
			// until Reset.
			this.currentIndex = this.currentIndex + 1;
            return (this.currentIndex < this.List.Count);
		}

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        public void Reset()
        {
            this.currentIndex = -1;
        }

        #endregion
    }
}
