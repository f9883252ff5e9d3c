using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Casillas de la tienda por grupos: quita grupos y coloca las que quedan, sin huecos, en el orden que toca a cada tipo de jugador.
/// </summary>
public class ReorderItems : MonoBehaviour
{
	[Serializable]
	public class Item
	{
		public string group;
		public Transform item;
	}

	[Serializable]
	public class PlayerStatOrder
	{
		public string playerStat;
		public string[] groups;
	}

	// Casillas en el orden del diseño: sus posiciones son los huecos donde se colocan.
	[SerializeField] private Item[] m_items = new Item[0];
	[SerializeField] private PlayerStatOrder[] m_orders = new PlayerStatOrder[0];

	private Vector3[] m_slots;

	private void Awake()
	{
		// Slot positions are captured once, so later reorders reuse the layout positions even
		// after items have moved.
		m_slots = new Vector3[m_items.Length];
		for (int i = 0; i < m_items.Length; i++)
		{
			m_slots[i] = m_items[i].item.localPosition;
		}
	}

	/// <summary>
	/// Hidden items are not moved here; the next ReorderByPlayerStat skips them and closes the
	/// gaps.
	/// </summary>
	public void RemoveItems(string group)
	{
		foreach (Item item in m_items)
		{
			if (item.group == group)
			{
				item.item.gameObject.SetActive(false);
			}
		}
	}

	public void ReorderByPlayerStat(string playerStat)
	{
		// Groups listed for playerStat come first, in the listed order; the rest follow in layout
		// order.
		List<Item> ordered = new List<Item>();
		foreach (PlayerStatOrder order in m_orders)
		{
			if (order.playerStat == playerStat)
			{
				foreach (string group in order.groups)
				{
					ordered.AddRange(Array.FindAll(m_items, item => item.group == group));
				}
			}
		}
		foreach (Item item in m_items)
		{
			if (!ordered.Contains(item))
			{
				ordered.Add(item);
			}
		}

		int slot = 0;
		foreach (Item item in ordered)
		{
			// Only active items take slots, filled from the first.
			if (item.item.gameObject.activeSelf)
			{
				item.item.localPosition = m_slots[slot++];
			}
		}
	}
}
