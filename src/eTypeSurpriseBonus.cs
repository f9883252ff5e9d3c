/// <summary>
/// Five surprise bonus kinds; PrefabsList matches BonusController.typeSurprise against these.
/// </summary>
public enum eTypeSurpriseBonus
{
	bonusSurpriseBox,
	bonusSurpriseBoxDowntown,
	bonusBoard,
	pogoBonusChina,
	entranceBonusDowntown
}
