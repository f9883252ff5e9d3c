using System.Collections;
using UnityEngine;

//Script to control China Bonus Stage
public class ChinaBonusControl : ABonus {

    protected Transform player; //Reference to the player
    protected GameObject gorila; //Reference to a next position of the gorila
    protected Vector3 lastPosition; //Vector used to save next position
    protected int distanceMovePlayer; //actual distance in the moment to call the bonus
    private CameraFollow cameraFollow; //script of cameraFollow to follow the player and instantiate de gameObjects
    private EffectCameraSmoke effectCameraBonus;
    private bool alertFinishGame; // Bode alert the script for finishing bonus
    protected float backwardDistanceFinishBonus = 5f;
	
    //methods to start the instance, find the different objects to control the state. Play the start sound
    void Start () {
        effectCameraBonus = FindObjectOfType<EffectCameraSmoke>();
        Game.Instance.Sounds.bonusEnterBonus();
        Game.Instance.Music.playBonusStageMusic(eTypeBonusStage.bonusChina);
    }

    //Method to initialize the bonus stage
    public override void initBonus(string moduleId, GameObject[] modules, GameObject initStreet, GameObject finishStreet, GameObject[] randomStreet) {
        cameraFollow = Camera.main.gameObject.GetComponent<CameraFollow>();
        // The move distance is taken from distanceCreate before base.initBonus runs.
        distanceMovePlayer = distanceCreate;

        player = Game.Instance.getPlayer().transform;

        //set the pedestals and the street of china bonus
        base.initBonus(moduleId, modules, initStreet, finishStreet, randomStreet);

        Vector3 positionMove = new Vector3(0, 0, distanceMovePlayer);
        // The player goes to z = distanceCreate - 3.5 at height 15, so a distance of 600 gives (0,
        // 15, 596.5).
        repositionPlayer(positionMove);//init the player at the last position of last pedestal, and set the camera before the player
        repositionCamera();//Set the camera before the player

        // While the bonus tutorial flag is unset, ReadControls is disabled for the bonus.
        if (PlayerPrefs.GetInt("tutoBonusC", 0) == 0) {
            FindObjectOfType<ReadControls>().enabled = false; //ReadControls have a LateUpdate, then this invocation disable de late update that every bonus them they have. Disable from BonusStage
        }

        Game.Instance.lastBonus = eTypeBonusStage.bonusChina;
    }
	
    //Method to detect than bonus stage has finished
    public override void Update () {
        base.Update();

        if (!player) {
            return;
        }

        // alertFinishGame makes the failure trigger only once.
        if (!alertFinishGame && checkFinishBonus() == 1) {
            alertFinishGame = true;
            continueGame(false);
        }
    }

    // check if the player is finish with the stage
    private int checkFinishBonus() {

        // Falling below y = 2 counts as failing the stage.
        if (player.position.y < 2) {
            return 1;
        }
        return 0;
    }
    // method to set the player at the beginning of the bonus stage
    protected void repositionPlayer(Vector3 positionMove) {
        lastPosition = player.transform.position;

        positionMove.z -= 3.5f;
        positionMove.y = 15f;
        // An object named "Gorila(Clone)" must exist. It is hidden during the bonus and parked 2
        // units behind the player's new z, at the player's old height.
        gorila = GameObject.Find("Gorila(Clone)");
        gorila.transform.position = new Vector3(0, lastPosition.y, positionMove.z - 2);
        gorila.SetActive(false);
        player.transform.position = positionMove;
    }

    // method to set the Camera at the beginning of the bonus stage
    protected void repositionCamera() {
        bool tutorialPlay = PlayerPrefs.GetInt("tutoBonusC", 0) == 1;

        // Without the tutorial flag the camera uses a fixed pose. Otherwise it goes behind the
        // player at jetpack distance.
        if (!tutorialPlay) {
            cameraFollow.transform.position = new Vector3(0f, 11f, -680f);
            cameraFollow.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
        } else {
            cameraFollow.transform.position = new Vector3(0f, player.position.y + cameraFollow.height, player.position.z - cameraFollow.distanceJetPack);
            cameraFollow.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
            Time.timeScale = 1.1f;
        }
    }

    //Method to Finish the bonus stage
    public override void continueGame(bool isBonusFinished) {
        Game.Instance.destroyGui();
        effectCameraBonus.gameObject.SetActive(true);
        effectCameraBonus.playFinishAnimation();
        if (isBonusFinished) { // Si el bonus fue completado se va a mostrar un agui diferente:
            alertFinishGame = true;
            Game.Instance.invokeGui("guiFinishBonusStage", 0.8f);
            Game.Instance.Sounds.bonusFinishBonusComplete();
            AnalyticsUtils.SaveEventWinModuleBonus(moduleId);
            JPAnalyticsController.Instance.LevelComplete(moduleId);
        } else { // si el bonus fue fallado
            Game.Instance.invokeGui("guiFinishFailedBonusStage", 0.8f);
            Game.Instance.Sounds.bonusFinishBonusFailed();
            AnalyticsUtils.SaveEventLoseModuleBonus(moduleId);
            JPAnalyticsController.Instance.LevelDie(moduleId);
        }
        Game.Instance.Music.playInGameMusic();
        // Objects are moved back 0.2 s later, after the finish effect has started.
        Invoke("repositionObjects", 0.2f);
    }

    // Method to finish the bonusStage in a periodic time 
    public override void continueGame(float timeContinue, bool isBonusFinished) {
        // The flag is set before the coroutine starts, so only the first call schedules a finish.
        if (!alertFinishGame) {
            alertFinishGame = !alertFinishGame;
            StartCoroutine(waitForContinueGame(timeContinue, isBonusFinished));
        }
    }

    private IEnumerator waitForContinueGame(float time, bool isBonusFinished) {
        yield return new WaitForSeconds(time);
        continueGame(isBonusFinished);
    }


    // method to reposition the objects to the beginning at the end of the bonus stage
    private void repositionObjects() {
        // The player returns to the z where the bonus began, at x 0 and height 20. The gorilla is
        // placed 7 units behind the player.
        lastPosition.x = 0;
        lastPosition.y = 20;
        player.position = lastPosition;
        cameraFollow.ForceChangePosition(player.position + new Vector3(0, cameraFollow.height, -cameraFollow.distanceJetPack));

        lastPosition.z -= 7;
        gorila.transform.position = lastPosition;
        gorila.SetActive(true);
        // Destroying the parent also removes this script.
        Destroy(gameObject.transform.parent.gameObject);
    }
}
