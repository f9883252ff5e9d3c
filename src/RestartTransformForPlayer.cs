/*
 * At Start, if this object sits under a PlayerController whose character type equals
 * typeCharacterforRestart, sets its local position, rotation and scale to the configured values.
 * Otherwise the transform is left as it is.
 */
using UnityEngine;

public class RestartTransformForPlayer : MonoBehaviour {

    #region Variables

    #region Serializables
    
    [SerializeField]
    private eCharacterType typeCharacterforRestart;

    [SerializeField] private Vector3 localPosition;
    [SerializeField] private Vector3 localScale;
    [SerializeField] private Vector3 localRotation;

    #endregion

    #endregion

    #region Properties

    #endregion

    #region UnityCallbacks

    void Start () 
	{
        PlayerController playerController = transform.GetComponentInParent<PlayerController>();

        // Objects with no PlayerController above them are left untouched.
        if(playerController == null)
            return;
        
        if(playerController.getCharacterType() == typeCharacterforRestart)
        {
            // A zero scale in the inspector counts as unset and becomes (1,1,1).
            if(localScale != Vector3.zero)
                transform.localScale = localScale;
            else
                transform.localScale	= Vector3.one;

            transform.localPosition	= localPosition;
            // localRotation is entered as Euler angles in degrees.
            transform.localRotation = Quaternion.Euler(localRotation);
        }
	}

    #endregion
}
