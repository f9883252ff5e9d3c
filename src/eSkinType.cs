/// <summary>
/// Three skins, skin0 to skin2.
/// </summary>
public enum eSkinType
{
	skin0,
	skin1,
	skin2
}
