/*
 * Comparer that orders strings randomly: each string gets a random float on first comparison, kept
 * for this instance's lifetime, with ties broken ordinally so comparisons stay consistent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MeldaNex
{
	public class IconRandomSorter : IComparer<string>
	{
		private Dictionary<string, float> m_keys = new Dictionary<string, float>();

		public IconRandomSorter()
		{
		}

		public int Compare(string x, string y)
		{
			if(!m_keys.ContainsKey(x)) m_keys[x] = Random.Range(0f, 1f);
			if(!m_keys.ContainsKey(y)) m_keys[y] = Random.Range(0f, 1f);
			int result = m_keys[x].CompareTo(m_keys[y]);
			return result != 0? result : string.CompareOrdinal(x, y);
		}
	}
}
