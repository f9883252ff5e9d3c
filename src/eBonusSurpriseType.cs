/// <summary>
/// Five surprise bonus kinds: three coin packs, a board or a character.
/// </summary>
public enum eBonusSurpriseType
{
	coinPack1,
	coinPack2,
	coinPack3,
	board,
	character
}
