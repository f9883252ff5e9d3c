/*
 * A street segment that, at Start, spawns the obstacle prefab for its street type at its own z and
 * parents it under Game's obstacles root. Spawning is skipped when DontSpawnObjects has been set.
 * While the player is in the JetPackJumping state, it also calls Game.Instance.destroyMovilBus
 * with this segment's z.
 */
using UnityEngine;

public class StreetController : MonoBehaviour
{
    #region Variables

    #region Serializables

    [SerializeField]
    private eStreetType _streetType;
    [SerializeField]
    private float _streetLength = 120F;

    #endregion

    /// <summary>
    /// Filled at Start before spawnObtacles runs, which depends on it.
    /// </summary>
    PrefabsList _prefabs;

    #endregion

    #region Properties

    public eStreetType StreetType
    {
        get { return _streetType; }
    }

    public float streetLength
    {
        get { return _streetLength; }
    }

    /// <summary>
    /// Has to be set before Start runs, such as right after instantiation, to take effect.
    /// </summary>
    public bool DontSpawnObjects { get; set; }

    #endregion

    #region UnityCallbacks

    void Start()
    {
        _prefabs = Game.Instance.getPrefabsList();

        if(!DontSpawnObjects)
        {
            spawnObtacles();

            if(Game.Instance.getPlayerController().CharacterState == eCharacterState.JetPackJumping)
            {
                Game.Instance.destroyMovilBus(transform.position.z);
            }
        }
    }

    #endregion

    #region Publics

    #endregion

    #region Privates

    private void spawnObtacles()
    {
        GameObject obstacle;

        // The obstacle's x and y are 0; only z follows the street.
        Vector3 obstaclePosition = new Vector3(0, 0, transform.position.z);

        GameObject go = _prefabs.getObstacle(this._streetType);

        // A street type with no obstacle prefab spawns nothing.
        if (go != null)
        {
            obstacle = Instantiate(go, obstaclePosition, Quaternion.identity);
            obstacle.transform.parent = Game.Instance.getObstaclesRoot().transform;
        }
    }

    #endregion
}
