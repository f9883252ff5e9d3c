using UnityEngine;

/// <summary>
/// The portal stays hidden from Start until the player touches this trigger.
/// </summary>
public class PogoBonusStage : MonoBehaviour {

    [SerializeField]    private GameObject portal;

	void Start () {
        portal.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
            other.GetComponent<PlayerController>().PogoBonus = true;
            portal.SetActive(true);
            Game.Instance.Sounds.playPowerUp(ePowerUpType.pogo);
		}
	}
}
