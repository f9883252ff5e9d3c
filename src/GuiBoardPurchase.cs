/*
 * Popup that sells boards for 300 through the store. Start applies fonts, finds the camera named
 * Gui Camera, moves the popup 10 units in front of it and fills the texts. Each frame, Update
 * reads Escape and finished touches and raycasts the touches onto the buy and close buttons. A
 * successful purchase increments purchasedCounter and redraws the texts, while a failure spawns a
 * GuiNoCoins popup. While that popup exists, Escape and button taps here do nothing.
 */
using UnityEngine;

public class GuiBoardPurchase : MonoBehaviour 
{
	[SerializeField] private LayerMask  _layer;

	[SerializeField] private GameObject btn_buy;
	[SerializeField] private GameObject btn_close;
	[SerializeField] private GameObject cocarda;

	[SerializeField] private TextMesh text_price;
	[SerializeField] private TextMesh text_boardsQuantity;
	[SerializeField] private TextMesh text_boardsTittle;

	private Camera 	_camera;
	
	/// <summary>
	/// Counts successful purchases made while this popup is open; SetTexts shows the count and the
	/// cocarda only when it is above zero.
	/// </summary>
	private int purchasedCounter = 0;

	
	private void Start()
	{
		SetFontToTexts();

		// If several cameras share this name, the last one in Camera.allCameras is kept; the next
		// line needs at least one to exist.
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
		// Fixed price text that matches the 300 passed to BuyProduct in BuyBoard, so the two must
		// change together.
		text_price.text = 300.ToString();

		if(!Configuration.Instance.TestVersion)
			text_boardsTittle.text = IxviRo.GetInstance().GetLanguageValue("boards_text");
		
		// For es, ru and pt the group separators produced by the #,# format become dots, so 1234
		// shown as 1,234 turns into 1.234. For en and every other language the formatted text is
		// kept.
		if(Configuration.CurrentLanguage == "es")
		{
			if(purchasedCounter > 0)
			{
				text_boardsQuantity.text = purchasedCounter.ToString("#,#").Replace(",",".");
				cocarda.SetActive(true);
			}
			else
			{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}
		else if(Configuration.CurrentLanguage == "en")
		{
			if(purchasedCounter > 0)
			{
				text_boardsQuantity.text = purchasedCounter.ToString("#,#");
				cocarda.SetActive(true);
			}
			else
			{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}
		else if(Configuration.CurrentLanguage == "ru")
		{
			if(purchasedCounter > 0)
			{
				text_boardsQuantity.text = purchasedCounter.ToString("#,#").Replace(",",".");
				cocarda.SetActive(true);
			}
			else
			{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}
		else if(Configuration.CurrentLanguage == "pt")
		{

			if(purchasedCounter > 0)
			{
				text_boardsQuantity.text = purchasedCounter.ToString("#,#").Replace(",",".");
				cocarda.SetActive(true);
			}
			else
			{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}
		else
		{
			if(purchasedCounter > 0)
			{
				text_boardsQuantity.text = purchasedCounter.ToString("#,#");
				cocarda.SetActive(true);
			}
			else
			{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}
		
		
	}

	private void leerTouch()
	{
		// Escape closes the popup unless a GuiNoCoins popup is open over it.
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
		// Only colliders on _layer within 20 units of the Gui camera count as button hits.
		if(Physics.Raycast(this._camera.ScreenPointToRay(pointer), out hitInfo, 20, this._layer))
		{
			if (GameObject.Find("GuiNoCoins(Clone)") == null)
			{
				GameObject o = hitInfo.transform.gameObject;
				
				if(o == btn_buy)
					this.BuyBoard();
				if(o == btn_close)
					Destroy(this.gameObject);
			}
			
		}
	}



	private void BuyBoard()
	{
		// The callback handles success or failure. After the call, the main menu and store popups
		// are found by clone name and told to refresh their texts; any that are missing are
		// skipped.
		MyStore.Instance.BuyProduct("boards", 300, BuyBoardsCallback);

		GameObject g1 = GameObject.Find("GuiMainMenu(Clone)");
		GameObject g2 = GameObject.Find("GuiStore(Clone)");
		
		if(g1!= null) g1.SendMessage("SetTexts");
		if(g2!= null) g2.SendMessage("SetTexts");
	}

	private void BuyBoardsCallback
	(
		AlbeTix.Store.TransactionVirtual transaction, 
		bool success
	)
	{
		if (success)
		{
			Debug.Log("BuyBoardsSuccess(): " + transaction.product.name);
			purchasedCounter++;
			SetTexts();
		}
		else
		{
			// Spawns the out-of-coins popup at the Gui camera; while it exists, Escape and the
			// buttons here are blocked.
			Instantiate(Game.Instance.getPrefabsList().getGui("GuiNoCoins"), this._camera.transform.position, Quaternion.identity);
		}
	}
	
	private void SetFontToTexts()
	{
		// Russian puts its own font, and that font's material, on all three texts; every other
		// language uses the normal font.
		if(Configuration.CurrentLanguage == "ru")
		{
			text_price.font = Game.Instance.getPrefabsList().RussianFont;
			text_boardsQuantity.font = Game.Instance.getPrefabsList().RussianFont;
			text_boardsTittle.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_boardsQuantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_boardsTittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			text_price.font = Game.Instance.getPrefabsList().NormalFont;
			text_boardsQuantity.font = Game.Instance.getPrefabsList().NormalFont;
			text_boardsTittle.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_boardsQuantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_boardsTittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
}
