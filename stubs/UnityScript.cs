// Stand-in for the UnityScript and Boo runtimes (UnityScript.Lang.Array, Boo.Lang.Runtime.RuntimeServices),
// which no package registry serves: a growable untyped list and the string concatenation helper.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> m_items = new List<object>();

		public Array() { }
		public Array(params object[] items) { m_items.AddRange(items); }

		public static implicit operator Array(System.Array items)
		{
			Array result = new Array();
			foreach (object item in items) result.m_items.Add(item);
			return result;
		}

		public int length { get { return m_items.Count; } }

		/// <summary>Setting past the end grows the list with nulls.</summary>
		public object this[int index]
		{
			get { return m_items[index]; }
			set
			{
				while (m_items.Count <= index) m_items.Add(null);
				m_items[index] = value;
			}
		}

		public void Add(object item) { m_items.Add(item); }
		public int Push(object item) { m_items.Add(item); return m_items.Count; }
		public void RemoveAt(int index) { m_items.RemoveAt(index); }
		public void clear() { m_items.Clear(); }
		public void Clear() { m_items.Clear(); }
		/// <summary>Sorts with the items' own IComparable order.</summary>
		public void Sort() { m_items.Sort(Comparer<object>.Default); }
		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, object right) { return left + right; }
	}
}
