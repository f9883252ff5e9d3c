/// <summary>
/// Fourteen characters numbered from 1; PrefabsList builds "Player" prefab names from these
/// numbers.
/// </summary>
public enum eCharacterType
{
	character1 = 1,
	character2,
	character3,
	character4,
	character5,
	character6,
	character7,
	character8,
	character9,
	character10,
	character11,
	character12,
	character13,
	character14
}
