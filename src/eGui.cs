/// <summary>
/// Two GUI values: GuiIAPStore and GuiFramePurchasedStarterPack.
/// </summary>
public enum eGui
{
	GuiIAPStore,
	GuiFramePurchasedStarterPack
}
