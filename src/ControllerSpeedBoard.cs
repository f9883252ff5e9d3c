/*
 * Each frame, sets the particle system's start speed to the player's base run speed times
 * playerVelocityScale.
 */
using UnityEngine;

public class ControllerSpeedBoard : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem particle;
    [SerializeField]
    private float playerVelocityScale;

    private bool avisado = true;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update ()
    {
        // Any exception is caught and ignored, so the start speed keeps its previous value for
        // that frame.
        try 
        {
            var main = particle.main;
            main.startSpeed = Game.Instance.getPlayerController().BaseRunSpeed * playerVelocityScale;
        }
        catch (System.Exception)
        {
        }
	}
}
