/*
 * MonoBehaviour holding only empty region markers, so it adds no behaviour where it is attached.
 */
using UnityEngine; 
using UnityEngine.UI;

public class IndicatorMainMenu : MonoBehaviour
{
    #region Properties

    #endregion

    #region Variables
    #region Serializables 

    #endregion
    #endregion
    #region UnityCallbacks

    #endregion

    #region Publics

    #endregion

    #region Privates

    #endregion
}
