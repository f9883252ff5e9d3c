/// <summary>
/// Six daily gift kinds: coin, consumableBoard, surprise, board, character or skin.
/// </summary>
public enum eDailyGift
{
	coin,
	consumableBoard,
	surprise,
	board,
	character,
	skin
}
