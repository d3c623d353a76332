/*
 * Wraps a private List<T> so callers can count, index and enumerate it but can change it only
 * through Add, AddRange, Insert, Remove, RemoveAt and Clear. Each of these raises ContentChanged
 * after the list has changed, so handlers already see the new contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// Custom list object.
	/// </summary>
	public class CustomListCollection<T>: IEnumerable<T>
	{
		List<T> list;

		public CustomListCollection()
		{
			list = new List<T>();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#region IEnumerable<T> Members

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion

		
		public int Count
		{
			get
			{
				return list.Count;
			}
		}

		public T this[int Index]
		{
			get
			{
				return list[Index];
			}
		}

		public event EventHandler ContentChanged;

		protected virtual void OnContentChanged(EventArgs e)
		{
			// The null check skips raising when no handler is subscribed.
			if (ContentChanged != null)
				ContentChanged(this, e);
		}

		public void Add(T item)
		{
			list.Add(item);
			this.OnContentChanged(EventArgs.Empty);
		}
		public void AddRange(IEnumerable<T> Collection)
		{
			list.AddRange(Collection);
			this.OnContentChanged(EventArgs.Empty);
		}

		public void Insert(int Index, T item)
		{
			list.Insert(Index, item);
			this.OnContentChanged(EventArgs.Empty);
		}
		
		public void Remove(T item)
		{
			// ContentChanged is raised even when the item was not found and nothing was removed.
			list.Remove(item);
			this.OnContentChanged(EventArgs.Empty);
		}
		public void RemoveAt(int Index)
		{
			list.RemoveAt(Index);
			this.OnContentChanged(EventArgs.Empty);
		}
		public void Clear()
		{
			list.Clear();
			this.OnContentChanged(EventArgs.Empty);
		}

	}
}
