/// <summary>
/// A daily gift: its kind, how many, and the board, surprise kind, character or skin it gives.
/// </summary>
public struct sDailyGift
{
	/// <summary>
	/// For a surprise gift the kind paid out is in Surprise. Board, character and skin gifts ignore
	/// Quantity and set stock to 1.
	/// </summary>
	public eDailyGift Gift;
	public int Quantity;
	public eBoardType Board;
	public eDailyGift Surprise;
	public eCharacterType Character;
	public eSkinType Skin;
}
