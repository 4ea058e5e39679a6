/*
 * Keeps SynonymList objects, with Add ignoring one already contained, and GetItem finding one by
 * file name. MoveNext, Current and Reset walk the list through one shared position that starts
 * before the first item, while foreach uses the base list enumerator.
 */
using System;
using System.Collections;

namespace NorvoZo.Proofing
{
	public sealed class SynonymListCollection : CollectionBase, IEnumerable, IEnumerator
	{
		internal TXSpell owner;

		private int position = -1;

		internal SynonymListCollection()
		{
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public bool MoveNext()
		{
			this.position++;
			return this.position < base.List.Count;
		}

		public void Reset()
		{
			this.position = -1;
		}

		public object Current
		{
			get
			{
				object result;
				// Reading before MoveNext or past the end turns the list's out-of-range exception
				// into InvalidOperationException.
				try
				{
					result = base.List[this.position];
				}
				catch (ArgumentOutOfRangeException)
				{
					throw new InvalidOperationException();
				}
				return result;
			}
		}

		public SynonymList this[int index]
		{
			get
			{
				return (SynonymList)base.List[index];
			}
		}

		public void Add(SynonymList synonymList)
		{
			if (!base.List.Contains(synonymList))
			{
				base.List.Add(synonymList);
			}
		}

		internal SynonymList GetItem(string fileName)
		{
			foreach (object obj in base.List)
			{
				SynonymList synonymList = (SynonymList)obj;
				if (synonymList.Name == fileName)
				{
					return synonymList;
				}
			}
			return null;
		}
	}
}
