/*
 * Popup that sells rubies (the keys product) for 500. Start sets fonts, finds the Gui Camera,
 * places the popup 10 units in front of it and fills the texts. Update turns Escape and finished
 * touches into close or buy actions. Success counts the purchase and redraws the texts; failure
 * spawns GuiNoCoins, which blocks input here while it exists.
 */
using UnityEngine;

public class GuiRubyPurchase : MonoBehaviour 
{
	[SerializeField] private LayerMask  _layer;

	[SerializeField] private GameObject btn_buy;
	[SerializeField] private GameObject btn_close;
	[SerializeField] private GameObject cocarda;

	[SerializeField] private TextMesh text_price;
	[SerializeField] private TextMesh text_rubyQuantity;
	[SerializeField] private TextMesh text_rubyTittle;

	private Camera 	_camera;

	/// <summary>
	/// Purchases made while this popup is open; the quantity text and cocarda show only when it is
	/// above zero.
	/// </summary>
	private int purchasedCounter = 0;
	
	private void Start()
	{
		SetFontToTexts();

		foreach (Camera c in Camera.allCameras) if (c.name == "Gui Camera") this._camera = c;
		this.transform.position = new Vector3(this._camera.transform.position.x, this._camera.transform.position.y, this._camera.transform.position.z + 10);
		SetTexts();
	}
	
	private void Update()
	{
		this.leerTouch();
	}

	private void SetTexts()
	{
		// Shown price, which must match the 500 charged in BuyRuby.
		text_price.text = 500.ToString();

		// In the test version the title keeps the text it already has.
		if(!Configuration.Instance.TestVersion)
		text_rubyTittle.text = IxviRo.GetInstance().GetLanguageValue("ruby_text");

		if(purchasedCounter > 0)
		{
			// The count's formatting is left to Configuration.GetPointLanguage.
			text_rubyQuantity.text = Configuration.GetPointLanguage(purchasedCounter);
			cocarda.SetActive(true);
		}
		else
		{
			text_rubyQuantity.text = string.Empty;
			cocarda.SetActive(false);
		}
	}
	
	private void leerTouch()
	{
		// Escape closes the popup unless a GuiNoCoins popup is open.
		if (Input.GetKeyUp(KeyCode.Escape))
		if (GameObject.Find("GuiNoCoins(Clone)") == null)
		Destroy(this.gameObject);
		
		foreach(Touch t in Input.touches)
		{
			Vector3 pointer = Vector3.zero;
			pointer.x = t.position.x;
			pointer.y = t.position.y;
			if(t.phase == TouchPhase.Ended)
				OnPointerEnded(pointer);
		}
	}
	
	private void OnPointerEnded(Vector3 pointer)
	{
		RaycastHit hitInfo;
		hitInfo = new RaycastHit();
		// Hits count only on _layer within 20 units of the Gui camera, and only when no GuiNoCoins
		// popup exists.
		if(Physics.Raycast(this._camera.ScreenPointToRay(pointer), out hitInfo, 20, this._layer))
		{
			if (GameObject.Find("GuiNoCoins(Clone)") == null)
			{
				GameObject o = hitInfo.transform.gameObject;
				
				if(o == btn_buy)
					this.BuyRuby();
				if(o == btn_close)
					Destroy(this.gameObject);
			}
			
		}
	}
	
	private void BuyRuby()
	{
		// After the purchase call, the main menu and store popups, if present, are told by name to
		// refresh their texts.
		MyStore.Instance.BuyProduct("keys", 500, BuyRubyCallback);

		GameObject g1 = GameObject.Find("GuiMainMenu(Clone)");
		GameObject g2 = GameObject.Find("GuiStore(Clone)");
		
		if(g1!= null) g1.SendMessage("SetTexts");
		if(g2!= null) g2.SendMessage("SetTexts");
	}
	
	private void BuyRubyCallback
	(
		AlbeTix.Store.TransactionVirtual transaction, 
		bool success
	)
	{
		if (success)
		{
			Debug.Log("BuyRubySuccess(): " + transaction.product.name);

			purchasedCounter++;
			SetTexts();
		}
		else
		{
			// The out-of-coins popup appears at the Gui camera's position.
			Instantiate(Game.Instance.getPrefabsList().getGui("GuiNoCoins"), this._camera.transform.position, Quaternion.identity);
		}
	}

	private void SetFontToTexts()
	{
		// Russian uses its own font and that font's material; every other language uses the normal
		// font.
		if(Configuration.CurrentLanguage == "ru")
		{
			text_price.font = Game.Instance.getPrefabsList().RussianFont;
			text_rubyQuantity.font = Game.Instance.getPrefabsList().RussianFont;
			text_rubyTittle.font = Game.Instance.getPrefabsList().RussianFont;

			text_price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_rubyQuantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_rubyTittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			text_price.font = Game.Instance.getPrefabsList().NormalFont;
			text_rubyQuantity.font = Game.Instance.getPrefabsList().NormalFont;
			text_rubyTittle.font = Game.Instance.getPrefabsList().NormalFont;

			text_price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_rubyQuantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_rubyTittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}

}
