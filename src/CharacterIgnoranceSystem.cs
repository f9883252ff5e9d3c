/*
 * Ignores a character index only when its store stock is zero or less and its type appears in the
 * serialized list.
 */
using UnityEngine;

public class CharacterIgnoranceSystem : ItemIgnoranceSystem
{
	[SerializeField] private eCharacterType[] m_ignoredCharacter;
		
	public override bool IgnoreItem(int index)
	{
		ProductCharacter pb = MyStore.Instance.FindProductCharacter((eCharacterType)index);
		if (pb.stock > 0)
			return false;
		
		for(var i=0; i<m_ignoredCharacter.Length; ++i)
		{
			if (m_ignoredCharacter[i] == (eCharacterType)index)
				return true;
		}
		
		return false;
	}	
}
