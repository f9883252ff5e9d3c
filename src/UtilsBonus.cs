/*
 * At Start, can show or hide its game object according to Game.Instance.IsBonus and can move it to
 * the world origin.
 */
using UnityEngine;

/// <summary>
/// Condiciones para el bonus stage.
/// </summary>
public class UtilsBonus : MonoBehaviour {

    #region Variables

    #region Serializables

    #region Disable Object
    [SerializeField, Tooltip("Permite habilitar o deshabilitar un objecto cuando esta activado o no el bonus stage")]
    bool disabledObject;
    #endregion

    #endregion

    bool reposicionCenter;

    #endregion

    #region UnityCallbacks

    void Start () 
	{
        // The active-state check runs first; deactivating an object does not stop the Start
        // already in progress.
        checkdesableObjectBonusActive();
        checkCenterObject();
	}

    #endregion 
    #region Privates
    void checkdesableObjectBonusActive()
    {
        // When disabledObject is off, the object's active state is left as authored.
        if(disabledObject)
        {
            // The object stays active only during the bonus stage and is deactivated otherwise.
            if (Game.Instance.IsBonus)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void checkCenterObject()
    {
        // When set, the object is moved to world position (0,0,0).
        if(reposicionCenter)
        {
            transform.position = Vector3.zero;
        }
    }

    #endregion
}
