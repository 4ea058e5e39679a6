using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows;
using System.Resources;

namespace NorvoZo.WPF.Proofing
{
	/// <summary>
	/// Represents a collection of DialogButton objects.
	/// </summary>
	public sealed class DialogButtonCollection : System.Collections.CollectionBase, System.Collections.IEnumerable, System.Collections.IEnumerator
	{
		/// <summary>
		/// Initializes a new instance of the DialogButtonCollection class.
		/// </summary>
		internal DialogButtonCollection()
		{
			// Supplies the localized message thrown by every mutating method once the collection
			// is bound to a dialog.
			rm = new ResourceManager(typeof(NorvoZo.Proofing.TXSpell));
		}

		/// <summary>
		/// Represents the entry at the specified index of the _CollectionBase.
		/// </summary>
		public NorvoZo.WPF.Proofing.DialogButton this[int number]
		{
			get
			{
				return (NorvoZo.WPF.Proofing.DialogButton)List[number];
			}
		}

		/// <summary>
		/// Adds a new DialogButton object to the collection.
		/// </summary>
		/// <param name="button">The button that should be added.</param>
		/// <returns>The index of the added button.</returns>
		public int Add(DialogButton button)
		{
			// Once IsBoundToDialog is set, Add, AddRange, Remove, RemoveAt and Clear all throw
			// instead of changing the list.
			if (this.IsBoundToDialog == false)
			{
				return List.Add(button);
			}
			else
			{
				throw new System.ArgumentException(rm.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

		/// <summary>
		/// Adds objects to the end of the DialogButtonCollection.
		/// </summary>
		public void AddRange(System.Collections.Generic.IEnumerable<DialogButton> collection)
		{
			if (this.IsBoundToDialog == false)
			{
				foreach (DialogButton item in collection)
					List.Add(item);
			}
			else
			{
				throw new System.ArgumentException(rm.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

		/// <summary>
		/// Removes the specified DialogButton object.
		/// </summary>
		public void Remove(DialogButton button)
		{
			if (this.IsBoundToDialog == false)
			{
				List.Remove(button);
			}
			else
			{
				throw new System.ArgumentException(rm.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

		/// <summary>
		/// Removes the DialogButton at the specified index.
		/// </summary>
		/// <param name="index">The index of the DialogButton which should be removed.</param>
		public void RemoveAt(int index)
		{
			if (this.IsBoundToDialog == false)
			{
				List.RemoveAt(index);
			}
			else
			{
				throw new System.ArgumentException(rm.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			if (this.IsBoundToDialog == false)
			{
				List.Clear();
			}
			else
			{
				throw new System.ArgumentException(rm.GetString("ERR_METHOD_NOT_WITH_SPELLCHECKDIALOG"));
			}
		}

		/// <summary>
		/// Resolves to the inherited CollectionBase.GetEnumerator, so foreach never touches the
		/// index field below.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public object Current
		{
			get
			{
				// Before the first MoveNext or after the last element the index is out of range;
				// this is reported as InvalidOperationException, as IEnumerator callers expect.
				try
				{
					return List[index];
				}
				catch (System.ArgumentOutOfRangeException)
				{
					throw new System.InvalidOperationException();
				}
			}
		}

		public bool MoveNext()
		{
			index++;
			return (index < List.Count);
		}

		public void Reset()
		{
			index = -1;
		}
		/// <summary>
		/// Starts at -1 so the first MoveNext lands on element 0.
		/// </summary>
		private int index = -1;
		private ResourceManager rm;
		internal bool IsBoundToDialog = false;
	}
}
