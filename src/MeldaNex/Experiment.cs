/*
 * Holds one experiment: an id, a map from icon id to icon URL, loaded icon textures and a
 * start/end date window. Changing iconSortType rebuilds the URL map with a new ordering, and
 * GetIconIndex reports positions in that current order. InDateRange and IsOld compare the window
 * with local time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MeldaNex
{
	public class Experiment
	{
		public enum IconSorting
		{
			None,
			Random
		}

		string m_id;
		/// <summary>
		/// SortIconList replaces this map with a reordered copy, so its key order is what
		/// GetIconIndex reports.
		/// </summary>
		SortedDictionary<string, string> m_iconUrls;
		Dictionary<string, Texture2D> m_iconTextures;
		DateTime m_startDate;
		DateTime m_endDate;
		IconSorting m_iconSortType;

		public string experimentId
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public SortedDictionary<string, string> iconUrls
		{
			get { return m_iconUrls; }
			set { m_iconUrls = value; }
		}

		public Dictionary<string, Texture2D> iconTextures
		{
			get
			{
				// Created on first read so callers can add textures without a null check;
				// DestroyTextures handles the never-read case.
				if (m_iconTextures == null)
				{
					m_iconTextures = new Dictionary<string, Texture2D>();
				}
				return m_iconTextures;
			}
			set { m_iconTextures = value; }
		}

		public DateTime startDate
		{
			get { return m_startDate; }
			set { m_startDate = value; }
		}

		public DateTime endDate
		{
			get { return m_endDate; }
			set { m_endDate = value; }
		}

		public IconSorting iconSortType
		{
			get { return m_iconSortType; }
			set
			{
				// Resorting happens only on an actual change; setting the same value leaves the
				// order as is.
				if (m_iconSortType != value)
				{
					m_iconSortType = value;
					SortIconList();
				}
			}
		}

		public Experiment(string id, SortedDictionary<string, string> iconUrls, DateTime startDate, DateTime endDate, IconSorting sorting)
		{
			m_id = id;
			m_iconUrls = iconUrls;
			m_startDate = startDate;
			m_endDate = endDate;
			// The sorting is stored without calling SortIconList, so the incoming key order stays
			// until the type changes or SortIconList is called.
			m_iconSortType = sorting;
		}

		/// <summary>
		/// MinValue to MaxValue covers every date, so a default experiment is always in range and
		/// never old.
		/// </summary>
		public Experiment() : this(string.Empty, new SortedDictionary<string, string>(), DateTime.MinValue, DateTime.MaxValue, IconSorting.None) { }

		public void DestroyTextures()
		{
			if (m_iconTextures == null)
			{
				return;
			}
			foreach (Texture2D iconTexture in m_iconTextures.Values)
			{
				// Each texture is destroyed through Unity before the map is cleared, since
				// clearing alone would only drop the references.
				UnityEngine.Object.Destroy(iconTexture);
			}
			m_iconTextures.Clear();
		}

		public void SortIconList()
		{
			IComparer<string> sorter = null;

			if (m_iconSortType == IconSorting.Random)
			{
				sorter = new IconRandomSorter();
			}

			// Without a Random sorter the copy uses default string ordering, e.g. keys "b","a"
			// become "a","b".
			m_iconUrls = sorter != null ? new SortedDictionary<string, string>(m_iconUrls, sorter) : new SortedDictionary<string, string>(m_iconUrls);
		}

		public int GetIconIndex(string id) {
			// Returns -1 when the id is absent; e.g. keys a, b, c give 1 for b.
			return new List<string>(m_iconUrls.Keys).IndexOf(id);
		}

        public bool InDateRange()
		{
			TimeSpan ticksnow = TimeSpan.FromTicks(DateTime.Now.Ticks);
			TimeSpan startTs = TimeSpan.FromTicks(m_startDate.Ticks);
			TimeSpan endTs = TimeSpan.FromTicks(m_endDate.Ticks);

			// When end is after start the window is inclusive at both ends; otherwise it wraps,
			// and now counts if at or before end or at or after start.
			if (endTs > startTs)
				return startTs <= ticksnow && ticksnow <= endTs;
			return ticksnow <= endTs || startTs <= ticksnow;
		}

		public bool IsOld()
		{
			TimeSpan ticksnow = TimeSpan.FromTicks(DateTime.Now.Ticks);
			TimeSpan endTs = TimeSpan.FromTicks(m_endDate.Ticks);

			// Only a time strictly after end counts as old; now equal to end does not.
			return endTs < ticksnow;
		}
	}
}
