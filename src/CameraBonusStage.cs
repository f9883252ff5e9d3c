using System;
using UnityEngine;

// Script to control Camera Effect between normal Camera folow and Camera BonusStage
public class CameraBonusStage : MonoBehaviour
{
    // ReferenceObjects to EffectCameraSmoke
    [SerializeField]
    private EffectCameraSmoke objectSmoke;

    // Reference Animator to play bonusStage Animation
    [SerializeField]
    private Animator animator;

    // Reference Animator to play a short animations of CameraFollow
    [SerializeField]
    private Animation animation;

    // Reference to the componet CameraFollow to disable and enable this componet
    [SerializeField]
    private CameraFollow cameraFollow;

    // boolean to Check if the camera has perform all effects. 
    private bool isInit;

    // boolean to check if bonusStage is at beginning of game and the camera start in bonus "TUTORIAL MODE and reposition the player"
    [HideInInspector]
    public bool isTutorial;

    // boolean to check if the transition's' effects have to play
    [HideInInspector]
    public bool showTransitionEffects;

    [HideInInspector]
    public eTypeBonusStage bonusType;

    // Callback to notify other scripts that some changes has ocurred
    [HideInInspector]
    public Action callback;

    public EffectCameraSmoke effectCameraSmoke
    {
        get { return this.objectSmoke; }
    }

    // Method to reset timeScale
    public void OnEnable()
    {
        // Transitions run at half speed. StartTime later sets the speed to 1.1.
        if (this.showTransitionEffects)
        {
            Time.timeScale = 0.5f;
        }
        StartAnimation();
    }

    // Method to start transitions and animations to BonusStage
    private void StartAnimation()
    {
        //disable de animation to move the camera before start the camera.
        this.animation.enabled = false;

        // boolean to indicate that bonus is started
        this.isInit = true;
        // With transitions, the rest of the setup waits for the smoke animation. Without them,
        // time, the callback and camera follow all start at once.
        if (this.showTransitionEffects)
        {
            // enable the effect in the Camera
            this.objectSmoke.gameObject.SetActive(true);

            if (this.isTutorial)
            {
                this.objectSmoke.playAnimationTutorial();
            }
            else
            {
                this.objectSmoke.playAnimationNormal();
            }
        }
        else
        {
            // Start the time if they haven't transitions, because animation is play when the transition end
            StartTime();
            
            // call the callback
            if (this.callback != null)
            {
                callback();
            }
            // enable the camerafollow to set the position with offsets and move arround the player
            this.enableCameraFollow();
        }
    }

    // Methods to disable and enable componets and call method in this script and another scripts.
    public void disableCameraFollow()
    {
        this.cameraFollow.enabled = false;
    }

    public void playAnimation()
    {
        this.animator.enabled = true;
        // The Animator on this same object must contain a "ShowBonusStage" state.
        this.gameObject.GetComponent<Animator>().Play("ShowBonusStage");
    }

    public void StartTime()
    {
        // Game time runs 10% faster than normal from here on.
        Time.timeScale = 1.1f;
    }

    // Method that enable the camera and componets that are necesary to move the camera.
    public void enableCameraFollow()
    {
        cameraFollow.enabled = true;
        this.animation.enabled = true;
        this.animator.enabled = false;

        //Check if this BonusStage is at Beginning of game.
        if (this.isTutorial)
        {
            // Set the new Camera position, called in Animation Event.
            this.gameObject.GetComponent<CameraFollow>().ForceChangePosition(this.gameObject.transform.position);
        }

        // Check if bonus has been start
        if (this.isInit)
        {
            // Destroy de GUIHud if they have a transition
            if (this.showTransitionEffects)
            {
                Game.Instance.destroyGui();

            }
            // else the guiHUD is destroyed in ManageBonusStage and set animation in GUIHUD
            else
            {
                // The HUD is found by its clone name and must exist when there are no transition
                // effects.
                GameObject.Find("GuiHud(Clone)").GetComponent<GuiHud>().hideHud();
            }
            
                // Active the guistartBonusStage
            GameObject guiStartBonus = Game.Instance.addGui("guiStartBonusStage");
            // Set de InitialName depending of bonusType
            guiStartBonus.GetComponentInChildren<Language.Components.StringLanguageSettings>().SetIdString((this.bonusType == eTypeBonusStage.bonusChina) ? "text_china_town" : "text_downtown");
            this.isInit = false;
        }

        // Turning this component off means the next enable runs OnEnable and StartAnimation again.
        this.enabled = false;
    }

    // Callback to the animation, called by the Animation component when this animation was complete
    public void AnimationCallback()
    {
        // In tutorial mode, camera follow is switched off when the animation ends and before the
        // callback runs.
        if (this.isTutorial)
        {
            this.disableCameraFollow();
        }

        // If de callback has a referency is invocated
        if (this.callback != null)
        {
            callback();
        }
    }

}
