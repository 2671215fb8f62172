/*
 * A set of strings stored as the keys of a dictionary whose bool values are never read.
 * Membership, count, removal and enumeration all go through the keys, and adding a string that is
 * already present leaves the set unchanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace SeldaRel.Helpers
{
	/// <summary>
	/// Set of distinct strings.
	/// </summary>
	public class StringSet : ICollection<string>
	{
		Dictionary<string, bool> Map = new Dictionary<string, bool>();

		public bool Contains(string s)
		{
			return Map.ContainsKey(s);
		}

		public void Add(string item)
		{
			Map[item] = true;
		}

		public void AddRange(ICollection<string> strings)
		{
			foreach (string s in strings)
			{
				Add(s);
			}
		}


		#region ICollection interface methods

		public void Clear()
		{
			Map.Clear();
		}

		public void CopyTo(string[] array, int arrayIndex)
		{
			Map.Keys.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return Map.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(string item)
		{
			return Map.Remove(item);
		}


		/// <summary>
		/// Enumeration follows the dictionary's key order, which is not guaranteed to match
		/// insertion order.
		/// </summary>
		public IEnumerator<string> GetEnumerator()
		{
			return Map.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Map.Keys.GetEnumerator();
		}

		#endregion
	}
}
