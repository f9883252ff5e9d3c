/// <summary>
/// Two bonus stages with explicit values: bonusChina is 0, bonusDowntown 1.
/// </summary>
public enum eTypeBonusStage
{
	bonusChina = 0,
	bonusDowntown = 1
}
