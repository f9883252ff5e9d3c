using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup de starter pack comprado: muestra el título del pack.
/// </summary>
public class GuiFramePurchasedStarterPack : MonoBehaviour
{
	[SerializeField] private Text m_titleText;

	/// <summary>
	/// The product's name is the language key for the title.
	/// </summary>
	public void Init(string starterPackId)
	{
		m_titleText.text = IxviRo.GetInstance().GetLanguageValue(MyStore.Instance.FindProduct(starterPackId).name);
	}
}
