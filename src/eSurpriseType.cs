/// <summary>
/// Eleven surprise values: coins1 to coins5, boards1 to boards5 and keys1.
/// </summary>
public enum eSurpriseType
{
	coins1,
	coins2,
	coins3,
	coins4,
	coins5,
	boards1,
	boards2,
	boards3,
	boards4,
	boards5,
	keys1
}
