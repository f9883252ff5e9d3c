/*
 * Runs one bonus stage. initBonus moves the player to x 0, 3.5 units behind distanceCreate on z,
 * parks the gorila object behind the player and hidden, and places the camera behind the player.
 * Each Update checks whether the player has dropped below y -1, and if so ends the stage as failed
 * through continueGame. Ending the stage plays the camera smoke effect, shows the reward or
 * failure GUI and logs analytics. After 0.2 real seconds it returns the player and gorila to the
 * pre-stage z and destroys the stage's parent object. alertFinishGame guards the Update path and
 * the delayed path against repeat endings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DowntownBonusControl : ABonus {

	protected Transform player;
	protected GameObject gorila;
	protected Vector3 lastPosition;
	protected int distanceMovePlayer ;

	private CameraFollow cameraFollow; // Camera used during bonus
	private EffectCameraSmoke effectCameraBonus;
	protected float backwardDistanceFinishBonus = 5.0f;
	private bool alertFinishGame = false;

	public DowntownBonusControl(){}

	// Use this for initialization
	private void Start () {
		distanceCreate = (int)Game.Instance.getPlayer ().transform.position.z;
		effectCameraBonus = GameObject.FindObjectOfType<CameraBonusStage> ().effectCameraSmoke;
		Game.Instance.Music.playBonusStageMusic (eTypeBonusStage.bonusDowntown);
	}

	override public void initBonus(string moduleId, GameObject[] modules, GameObject initStreet, GameObject finishStreet, GameObject[] randomStreet){
		cameraFollow = Camera.main.GetComponent<CameraFollow> ();
		distanceMovePlayer = distanceCreate;
		player = Game.Instance.getPlayer ().transform;
		Game.Instance.getPlayerController().ShowBonusPortalVfx();
		base.initBonus (moduleId,modules,initStreet,finishStreet,randomStreet);
		Vector3 positionMove = new Vector3(player.transform.position.x,player.transform.position.y, distanceMovePlayer);
		repositionPlayer (positionMove);
		repositionCamera ();
		Game.Instance.lastBonus = eTypeBonusStage.bonusDowntown;
	}

	override public void Update(){
		base.Update ();

		if (player == false ) {
			return;
		}
        // Check to see if player is off-screen (finish game)
		if (!alertFinishGame &&  checkFinishBonus() == 1) {	// Finish game
			alertFinishGame = true;
			continueGame (false);
		}
	}

	private int checkFinishBonus(){
		if (player.position.y < -1.0f) {
			return 1;
		}
		return 0;
	}
	// Reposition player and gorila
	protected void repositionPlayer(Vector3 positionMove){
		// lastPosition keeps the pre-stage position so repositionObjects can return the player to
		// it when the stage ends.
		lastPosition = player.transform.position;
		positionMove.z -= 3.5f;
		positionMove.x = 0.0f;

		gorila = GameObject.Find("Gorila(Clone)");
		// Parks the gorila 2 units behind the player's new z and hides it for the stage;
		// repositionObjects shows it again.
		gorila.transform.position = new Vector3(0,lastPosition.y, positionMove.z-2);
		gorila.SetActive (false);
		
		player.transform.position = positionMove;
	}
	// Reposition camera
	protected void repositionCamera(){
		cameraFollow.transform.position = new Vector3 (player.position.x, player.position.y + cameraFollow.height, player.position.z - cameraFollow.distance);
		cameraFollow.transform.rotation = Quaternion.Euler (10, 0, 0);
		// ManagerBonusStage sets a near-zero timeScale before calling initBonus, so this line also
		// resumes play, running slightly faster than normal.
		Time.timeScale = 1.1f;
	}
	override public void continueGame(bool isBonusFinished){
		Game.Instance.destroyGui ();
		effectCameraBonus.gameObject.SetActive (true);
		effectCameraBonus.playFinishAnimation ();
		if (isBonusFinished) {
			// Dont need to allow finishing again
			alertFinishGame = true;

			Game.Instance.addGui ("guiFinishBonusStage");	// Show rewards
			repositionObjects (false, 0.2f);
            AnalyticsUtils.SaveEventWinModuleBonus(moduleId);
            JPAnalyticsController.Instance.LevelComplete(moduleId);
		} else {
			repositionObjects (true, 0.2f);
			Game.Instance.invokeGui ("guiFinishFailedBonusStage", 0.8f);
			AnalyticsUtils.SaveEventLoseModuleBonus (moduleId);
            JPAnalyticsController.Instance.LevelDie(moduleId);
		}
        if (isBonusFinished) Game.Instance.Sounds.bonusFinishBonusComplete (); else Game.Instance.Sounds.bonusFinishBonusFailed ();
        Game.Instance.Music.playInGameMusic ();
	}
	/// <summary>
	/// Only the first call schedules an ending; the flag flips before the wait, which also stops
	/// Update's check from firing.
	/// </summary>
	public override void continueGame (float timeContinue, bool isBonusFinished){
		if (!alertFinishGame) {
			alertFinishGame = !alertFinishGame;
			StartCoroutine (	waitForContinueGame (timeContinue, isBonusFinished));
		}
	}

	IEnumerator waitForContinueGame(float time, bool isBonusFinished){
		yield return new WaitForSeconds (time);
		continueGame (isBonusFinished);
	}

	private void repositionObjects(bool changeY){
		Debug.Log ("Reposition objects: " + changeY);
		lastPosition.x = 0.0f;
		// On failure the player is lifted 15 units above their current y; on success y is kept.
		lastPosition.y = changeY? (player.position.y + 15): player.position.y;
		player.position = lastPosition;

		// ForceChangePosition moves the camera at once, so it does not lerp across the player's
		// jump back.
		cameraFollow.ForceChangePosition(player.position + new Vector3 (0, cameraFollow.height , -cameraFollow.distance));
		// The gorila reappears 7 units behind the player's restored z.
		lastPosition.z -= 7.0f;
		gorila.transform.position = lastPosition;
		gorila.SetActive (true);
		// The parent is the ManagerBonusStage object, so destroying it runs that manager's
		// OnDestroy, which restores the normal world.
		Destroy (this.gameObject.transform.parent.gameObject);
	}
	private void repositionObjects(bool changeY, float time){
		Debug.Log ("calling delayed repostion " + changeY);
		StartCoroutine (waitForRepositionObjects (changeY, time));
	}


	IEnumerator waitForRepositionObjects(bool changeY, float time){
		// Realtime waiting lets the delay elapse whatever timeScale is.
		yield return new WaitForSecondsRealtime (time);
		repositionObjects (changeY);
	}
}
