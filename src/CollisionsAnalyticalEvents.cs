/*
 * MonoBehaviour holding only empty region markers, so attaching it adds no behaviour.
 */
using UnityEngine;

public class CollisionsAnalyticalEvents : MonoBehaviour {

    #region Variables

    #region Serializables

    #endregion

    #endregion

    #region Properties

    #endregion

    #region UnityCallbacks

    #endregion

    #region Publics

    #endregion

    #region Privates

    #endregion
}
