/// <summary>
/// Ten product ids; revivepack and coinspack1 to coinspack6 match GetIAPPackQuantity's cases.
/// </summary>
public enum eIAP
{
	removeads,
	revivepack,
	starterpack1,
	starterpack2,
	coinspack1,
	coinspack2,
	coinspack3,
	coinspack4,
	coinspack5,
	coinspack6
}
