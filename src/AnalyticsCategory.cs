/// <summary>
/// Categorías de eventos de analítica: cada una se envía solo si la configuración remota la tiene activa.
/// </summary>
public static class AnalyticsCategory
{
	public const string revive = "revive";

	/// <summary>
	/// A category missing from remote config defaults to 1 and is sent. Any other value disables
	/// it.
	/// </summary>
	public static bool IsSendEvene(string category)
	{
		return IxviRo.GetInstance().GetIntProperty("analytics_" + category, 1) == 1;
	}
}
