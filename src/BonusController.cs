using UnityEngine;

// Script to control behavior of the Bonuses
public class BonusController : MonoBehaviour {
		[SerializeField]
        // type of bonus an product for this instance
		public eTypeSurpriseBonus typeSurprise;
		[SerializeField]
		private bool _rotate = true;
        // dependent objects of this bonus for flashes effects
		[SerializeField]
		private Transform _destello;
        // dependent objects of this bonus to rotate
		[SerializeField]
		private Transform objectRotate;
        // transform of the player
		private Transform _player;
        // use for set parent transform of this object
		private bool checkDelete = false;
	
        void Start() {
            // The player transform is cached once here and fetched again in Update while it is
            // missing.
            _player = Game.Instance.getPlayer().transform;

            GameObject manager = GameObject.FindGameObjectWithTag("BonusController");

            if (manager)
            {
                transform.parent = manager.transform;
            }
            else
            {
                // This is the fallback parent when nothing is tagged BonusController, and
                // checkDelete records that this path was taken.
                transform.parent = GameObject.Find("PowerUpsPivot").transform;
                checkDelete = true;
            }

            // Only these two types mark the game as having spawned an entrance bonus.
            if (typeSurprise == eTypeSurpriseBonus.pogoBonusChina || typeSurprise == eTypeSurpriseBonus.entranceBonusDowntown) {
                Game.Instance.InstantiateEntranceBonus = true;
            }
        }

        void Update () {
            // While the player is missing, it is fetched again and the rest of the frame is
            // skipped.
            if (!_player) {
                _player = Game.Instance.getPlayer().transform;
                return;
            }

            if (_rotate) {
                if (objectRotate != null) {
                    // It spins 250 degrees per second about Y on unscaled time, so it keeps
                    // turning when timeScale is zero.
                    objectRotate.localRotation = Quaternion.Euler(new Vector3(0, objectRotate.localRotation.eulerAngles.y + 250 * Time.unscaledDeltaTime, 0));
                }
                if (_destello != null) {
                    _destello.localEulerAngles = Vector3.forward * (_destello.eulerAngles.z + 45*Time.unscaledDeltaTime);
                }
            }

            // The bonus is removed once the player is more than 10 units past it along Z.
            if (_player.position.z > transform.position.z + 10) {
                Destroy(gameObject);
            }
        }

        void OnTriggerEnter(Collider col) {
            //Pick the object
            if (col.gameObject.tag == "Player") {
                Game.Instance.setCollectableBonusCollided(typeSurprise);
                Destroy(gameObject);
            }

        }

}
