/*
 * Bends registered materials by writing a curve-axis vector and a distance factor into their
 * shader properties. Materials are reference-counted in one list: repeated AddMaterial calls for
 * the same material share an entry, and RemoveMaterial resets its shader values only when the last
 * reference goes. Init starts in-game updates by finding the Player-tagged object and pushing the
 * starting offsets. From then on, while the active scene is "SceneIngame", each time the player
 * advances more than _maxDistance along z the target signs may flip. The current offsets then ease
 * toward the targets at a speed scaled by the player's forward velocity and are written to all
 * materials until both are within 0.1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MaterialsController : MonoBehaviour
{
    [SerializeField]
    private bool _debug;

    [SerializeField]
    private float DespX, DespY;

    [SerializeField]
    private float _distanceFactor;

    [SerializeField]
    private float _maxDistance;

    [SerializeField]
    private float _vel;

    [SerializeField]
    private List<MaterialElement> _materials;

    /// <summary>
    /// Targets that the current offsets move toward; only their signs change after Init.
    /// </summary>
    private float _targetDespX, _targetDespY;
    private float _currentDespX, _currentDespY;
    private float _lastPosition;
    private Transform _player;
    private bool _updateMaterials;
    private bool _inGame;

    private int curveAxisProperty;
    private int distanceFactorProperty;

    private Vector4 lastCurve;
    private float lastDistanceFactor;

    public bool InGame
    {
        set { _inGame = value; }
        get { return _inGame; }
    }

    private void Start()
    {
        _materials = new List<MaterialElement>();
        _inGame = false;
        // Property IDs are cached once so later SetVector and SetFloat calls avoid string lookups.
        curveAxisProperty = Shader.PropertyToID("_curveAxis");
        distanceFactorProperty = Shader.PropertyToID("_distanceFactor");
    }

    private void Update()
    {
        if (_inGame)
        {
            if (SceneManager.GetActiveScene().name == "SceneIngame")
            {
                // The Unity null check also catches a destroyed player. The frame ends after the
                // lookup, so movement checks start on the next frame.
                if (!_player)
                {
                    _player = GameObject.FindWithTag("Player").transform;
                    return;
                }
                if (!_debug)
                {
                    // Distance is measured from the z where targets last changed, not from the
                    // previous frame.
                    if ((_player.position.z - _lastPosition) > _maxDistance)
                    {
                        _lastPosition = _player.position.z;
                        _updateMaterials = true;
                        changeTargets();
                    }
                    if (_updateMaterials)
                    {
                        updateCurrent();
                        updateMaterials();
                    }
                }
            }
        }
    }

    public void AddMaterial(Material material)
    {
        int index = IndexOf(material);
        if (index >= 0)
        {
            _materials[index].counter++;
        }
        else
        {
            // A new material gets the current offsets at once, so it matches the others before the
            // next update.
            material.SetVector(curveAxisProperty, new Vector4(_currentDespX, _currentDespY, 0, 0));
            material.SetFloat(distanceFactorProperty, _distanceFactor);
            MaterialElement el = new MaterialElement(material);
            _materials.Add(el);
        }
    }

    public void restartMaterials()
    {
        lastCurve = new Vector4(_currentDespX, _currentDespY, 0, 0);
        // Requires at least one registered material, since it reads from index 0.
        lastDistanceFactor = _materials[0].material.GetFloat(distanceFactorProperty);
        for (int i = 0; i < _materials.Count; i++)
        {
            // Zeroes the curve on all materials; restoreMaterials writes the saved lastCurve back.
            _materials[i].material.SetVector(curveAxisProperty, new Vector4(0, 0, 0, 0));
        }
    }
    public void restoreMaterials()
    {
        for (int i = 0; i < _materials.Count; i++)
        {
            _materials[i].material.SetVector(curveAxisProperty, lastCurve);
        }

    }

    public void RemoveMaterial(Material material)
    {
        int index = IndexOf(material);
        if (index >= 0)
        {
            // The last reference resets the material to zero curve and distance factor 3 before
            // the entry is dropped.
            if (_materials[index].counter == 1)
            {
                _materials[index].material.SetVector(curveAxisProperty, new Vector4(0, 0, 0, 0));
                _materials[index].material.SetFloat(distanceFactorProperty, 3);
                _materials.Remove(_materials[index]);
            }
            else
            {
                _materials[index].counter--;
            }
        }
    }

    /// <summary>
    /// Reverse linear search using Unity's object equality; returns -1 when the material is not
    /// registered.
    /// </summary>
    private int IndexOf(Material material)
    {
        for (int i = (_materials.Count - 1); i >= 0; i--)
        {
            if (_materials[i].material == material)
            {
                return i;
            }
        }
        return -1;
    }

    private void updateCurrent()
    {
        // Example: forward velocity 20 and _vel 1 give speed 2 per second, which is about 0.033
        // per frame at 60 fps.
        float speed = Game.Instance.getPlayerController().getForwardVelocity() * 0.1f * _vel;
        if (_currentDespX > _targetDespX)
        {
            _currentDespX -= speed * Time.deltaTime;
        }
        else
        {
            _currentDespX += speed * Time.deltaTime;
        }
        if (_currentDespY > _targetDespY)
        {
            _currentDespY -= speed * Time.deltaTime;
        }
        else
        {
            _currentDespY += speed * Time.deltaTime;
        }
        // Updates stop once both axes are within 0.1 of their targets, and resume at the next
        // distance trigger.
        _updateMaterials = Mathf.Abs(_currentDespX - _targetDespX) > 0.1f || Mathf.Abs(_currentDespY - _targetDespY) > 0.1f;
    }

    private void changeTargets()
    {
        // Random.Range with int arguments returns 0, 1 or 2, so each axis flips with a 1 in 3
        // chance.
        if (UnityEngine.Random.Range(0, 3) == 0)
            _targetDespX = -_targetDespX;

        if (UnityEngine.Random.Range(0, 3) == 0)
            _targetDespY = -_targetDespY;
    }

    private void updateMaterials()
    {
        int i = _materials.Count - 1;
        Material material;
        while (i >= 0)
        {
            material = _materials[i].material;
            material.SetVector(curveAxisProperty, new Vector4(_currentDespX, _currentDespY, 0, 0));
            material.SetFloat(distanceFactorProperty, _distanceFactor);
            i--;
        }
    }

    public void Init()
    {
        _inGame = true;
        _player = GameObject.FindWithTag("Player").transform;
        _lastPosition = _player.position.z;
        if (!_debug)
        {
            _targetDespX = DespX;
            _targetDespY = DespY;
            _currentDespX = DespX;
            _currentDespY = DespY;
        }
        else
        {
            _targetDespX = 0;
            _targetDespY = 0;
            _currentDespX = 0;
            _currentDespY = 0;
        }
        _updateMaterials = false;
        // Pushes the starting offsets immediately, because Update writes to materials only after a
        // target change.
        updateMaterials();
    }

    private void OnDestroy()
    {
        // Sets the same zero curve and distance factor 3 that RemoveMaterial uses, on every
        // registered material.
        _currentDespX = 0;
        _currentDespY = 0;
        _distanceFactor = 3;
        updateMaterials();
    }

    [System.Serializable]
    private class MaterialElement
    {
        public Material material;
        /// <summary>
        /// Number of AddMaterial calls not yet matched by RemoveMaterial; it starts at 1 for the
        /// first registration.
        /// </summary>
        public int counter;
        public MaterialElement(Material material)
        {
            this.material = material;
            this.counter = 1;
        }
    }
}
