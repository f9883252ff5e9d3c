/// <summary>
/// A Facebook gift kept to accept: its id in the gift list, how many, who sent it and what it gives.
/// </summary>
public struct sFacebookGift
{
	public int id;
	public int stock;
	public string userId;
	public eSurpriseType surprise;
}
