/// <summary>
/// Two rating states: none or rated.
/// </summary>
public enum ePlayerLikeState
{
	none,
	rated
}
