/*
 * A trigger that moves the tutorial on to _state when the player enters it during the tutorial.
 * Every entry is logged. The player is matched by collider name, so any collider with the player's
 * name counts.
 */
using UnityEngine;

public class TutorialTriggers : MonoBehaviour
{
    [SerializeField]
    private eTutorialState _state;

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log ("OnTriggerEnter " + other.name);
        if ((Game.Instance.GameState == eGameState.tutorial) && (other.name == Game.Instance.getPlayer ().name))
        	Game.Instance.setTutorialNextState (_state);
    }

}
