/*
 * Tells callers to skip a board only when it is out of stock and appears in the inspector array.
 */
using UnityEngine;

public class BoardIgnoranceSystem : ItemIgnoranceSystem 
{
	[SerializeField] private eBoardType[] m_ignoredBoard;

	public override bool IgnoreItem(int index)
	{
		ProductBoard pb = MyStore.Instance.FindProductBoard((eBoardType)index);

		if (pb.stock > 0)
			return false;
		
		for(var i=0; i<m_ignoredBoard.Length; ++i)
		{
			if (m_ignoredBoard[i] == (eBoardType)index)
				return true;
		}
		
		return false;
		
	}	
}
