/*
 * Contract for deciding, by integer index, whether to skip an item.
 */
using UnityEngine;

public abstract class ItemIgnoranceSystem : MonoBehaviour
{		
	public abstract bool IgnoreItem(int index );		
}
