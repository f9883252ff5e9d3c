/*
 * Drives a collectable power-up in the level. It registers with Game's object spawner, spins while
 * rotation is enabled, and reports the pickup to Game on the first contact with the player. Pogo
 * and side pogo items play their animation and stay in the scene; other types deactivate and
 * destroy themselves. _player is read from Game at Start, and Update fetches it again until it is
 * available.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PowerUpController : MonoBehaviour {

	#region Variables

	#region Serializables

    [SerializeField]
    public ePowerUpType PowerUpType;
    [SerializeField]
    private bool _rotate = true;
    [SerializeField]
    private Animation _animation;
    [SerializeField]
    private Transform _surprisePoint;
    [SerializeField]
    private Transform _destello;
    #endregion

    private Transform _player;
    /// <summary>
    /// Stops repeated trigger entries from reporting the same pickup twice.
    /// </summary>
    private bool collided = false;

	#endregion

	#region Properties

    public bool Rotate
    {
        get { return _rotate; }
        set { _rotate = value; }
    }

    public Transform SurprisePoint
    {
        get { return _surprisePoint; }
        set { _surprisePoint = value; }
    }

	#endregion

	#region UnityCallbacks

    void Start()
    {
        _player = Game.Instance.getPlayer().transform;

        // Objects on the Gui layer are not registered with the spawner.
        if (this.gameObject.layer != LayerMask.NameToLayer("Gui"))
        {
            Game.Instance.objectSpawner.AddChildPowerUp(transform);
        }
    }

    void Update()
    {
        // A missing or destroyed transform tests false, so the frame is skipped after the fetch.
        if (!_player)
        {
            _player = Game.Instance.getPlayer().transform;
            return;
        }

        if (_rotate)
        {
            // Spins about Y at 250 degrees per second and resets X and Z to zero.
            transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + 250 * Time.deltaTime, 0));

            if (_destello)
            {
                // The flash is shown only while its z is less than 100 units past the player's z.
                // It turns about Z at 45 degrees per second.
                _destello.gameObject.SetActive(_destello.position.z < _player.position.z + 100);
                _destello.eulerAngles = Vector3.zero + Vector3.forward * (_destello.eulerAngles.z + 45 * Time.deltaTime);
            }
        }           
    }

    void OnTriggerEnter(Collider col)
    {
        if (!collided && col.tag == "Player")
        {
            collided = true;
            Collide();
        }
    }

	#endregion

	#region Publics

    void Collide()
    {
        // Game is notified before the object is hidden, animated or destroyed.
        Game.Instance.setCollectableCollided(PowerUpType, transform.position, this.gameObject);

        if(PowerUpType == ePowerUpType.pogo || PowerUpType == ePowerUpType.sidePogo)
        {
            _animation.Play();
            return;
        }

        // Deactivating hides the object immediately, because Destroy takes effect only at the end
        // of the frame.
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Hides the flash and plays the named clip; both _destello and _animation must be assigned.
    /// </summary>
    public void AnimarCofre(string pName)
    {
        _destello.gameObject.SetActive(false);
        _animation.Play(pName);
    }

	#endregion

	#region Privates

	#endregion

}
