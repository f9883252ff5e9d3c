using UnityEngine;

// Script to Detect the initialization of bonusStage
public class BonusStage : MonoBehaviour {

    private Vector3 positionBonusStage;
    
    [SerializeField]
    private eTypeBonusStage typeBonusStage; //caracteristic of bonus, China o Downtown

    [SerializeField]
    private GameObject bonusManager; //ManagerBonus to instantiate

    private void OnTriggerEnter(Collider other) {
        if (other.tag != "Player") {
            return;
        }

        GameObject managerBonusStage = Instantiate(bonusManager);
        
        managerBonusStage.GetComponent<ManagerBonusStage>().settingsBonusStage(typeBonusStage);
        // The whole parent goes, so this trigger cannot start the bonus stage twice.
        Destroy(transform.parent.gameObject, 0.01f);
    }
}
