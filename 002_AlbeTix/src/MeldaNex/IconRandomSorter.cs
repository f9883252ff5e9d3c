using System.Collections.Generic;
using UnityEngine;

namespace MeldaNex
{
	public class IconRandomSorter : IComparer<string>
	{
		public IconRandomSorter()
		{
		}

		public int Compare(string x, string y)
		{
			return Random.Range(0, 2) == 0? -1 : 1;
		}
	}
}
