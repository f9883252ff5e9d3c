// Language codes as IxviRo gives them (Configuration.CurrentLanguage)
public enum eLanguage
{
	es,
	en,
	ru,
	pt
}
