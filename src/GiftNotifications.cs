/*
 * Shows a badge with the number of stored gifts, refreshing it once after
 * Configuration.ReceivingGifts turns false and hiding the whole object when the count is zero.
 */
using UnityEngine;

public class GiftNotifications : MonoBehaviour {

    [SerializeField]
    TextMesh quantity;

    bool giftReceived;

	// Use this for initialization
	void Awake () {
        if (!Configuration.Instance.ReceivingGifts) updateQuantity();
	}
	
	// Update is called once per frame
	void Update () {
        if (!giftReceived && !Configuration.Instance.ReceivingGifts) 
        {
            giftReceived = true;
            updateQuantity();
        }
	}

    void updateQuantity()
    {
        int qty = Game.Instance.FacebookManager.getGiftQuantity();
        // Deactivating the object also stops Update, so a hidden badge does not reappear on its
        // own.
        if (qty == 0) { this.gameObject.SetActive(false); return; } 

        quantity.text = qty.ToString();
    }
}
