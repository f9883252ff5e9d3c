/*
 * Drives a smoke effect under a CameraBonusStage: its methods, called as animation callbacks, play
 * one of three Animator states or hand control back to the parent camera, to run its animation,
 * restore camera following, or run its callback after the game GUI is destroyed.
 */
using UnityEngine;
 
public class EffectCameraSmoke : MonoBehaviour {
	
	private CameraBonusStage cameraBonus;
 
	// Use this for initialization
	void Start () {
		// Cached once here, so the methods that use cameraBonus need Start to have run first.
		cameraBonus = GetComponentInParent<CameraBonusStage>();
	}
	

	#region ANIMATION CALLBACKS
		#region Esenciales de tutorial
			public void playAnimationTutorial(){
				GetComponent<Animator>().Play ("ShowSmokeBonusTutorial");
			}

			public void playAnimationNormal(){
				GetComponent<Animator>().Play ("ShowSmokeBonusNormal");
			}

			public void playFinishAnimation(){
				GetComponent<Animator>().Play ("ShowSmokeBonusFinish");
			}
		#endregion
		#region Activador por Tutorial
			public void changePositionTutorial(){
				Game.Instance.destroyGui();
				cameraBonus.AnimationCallback();
			}

			public void alertPlayAnimationCamera(){
				this.gameObject.SetActive(false);
				GetComponentInParent<CameraBonusStage>().playAnimation();
			}

			public void deActivate(){
				cameraBonus.enableCameraFollow();
				this.gameObject.SetActive(false);
			}

			public void changePositionNoTutorial(){
				Game.Instance.destroyGui();
				cameraBonus.AnimationCallback();
			}
		#endregion
	#endregion
}
