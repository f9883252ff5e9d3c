/*
 * Animates a surprise item and exposes its type and amount. When _object is set, each enabled axis
 * of _object is set to a start angle plus 360 times _curva, evaluated at a timer that loops over
 * about one second. When _object is not set, this transform spins steadily on each enabled axis.
 */
using UnityEngine;
public class SurpriseController : MonoBehaviour
{

    [SerializeField]
    private eSurpriseType _surpriseType;
    [SerializeField]
    private int _cantidad;
    [SerializeField]
    private bool RotacionX;
    [SerializeField]
    private bool RotacionY;
    [SerializeField]
    private bool RotacionZ;
    [SerializeField]
    private AnimationCurve _curva;
    [SerializeField]
    private Transform _object;
    private Vector3 _rotation;
    private float _timer;
    #region Properties

    public int Cantidad
    {
        get { return _cantidad; }
    }

    public eSurpriseType SurpriseType
    {
        get { return _surpriseType; }
        set { _surpriseType = value; }
    }

    #endregion

    #region UnityCallbacks
    private void Start()
    {
        _timer = 0;
        // The start angles come from this transform but are applied to _object's rotation.
        _rotation = transform.localEulerAngles;
    }

    void Update()
    {

        _timer += Time.deltaTime;

        // Subtracting 1 keeps the leftover time; for example, 1.02 becomes 0.02.
        if (_timer > 1)
        {
            _timer--;
        }

        if (_object != null)
        {
            if (RotacionX || RotacionY || RotacionZ)
            {

                // For example, a curve value of 0.5 adds 180 degrees to the start angle on each
                // enabled axis.
                _object.localRotation = Quaternion.Euler(
                    RotacionX ? _rotation.x + (360 * _curva.Evaluate(_timer)) : _rotation.x,
                    RotacionY ? _rotation.y + (360 * _curva.Evaluate(_timer)) : _rotation.y,
                    RotacionZ ? _rotation.z + (360 * _curva.Evaluate(_timer)) : _rotation.z
                    );
            }
        }
        else
        {
            if (RotacionX)
            {
                // 0.7 turns per second, which is 252 degrees per second on each enabled axis.
                this.transform.Rotate(Vector3.right * (Time.deltaTime * 0.7f) * 360);
            }

            if (RotacionY)
            {
                this.transform.Rotate(Vector3.up * (Time.deltaTime * 0.7f) * 360);
            }

            if (RotacionZ)
            {
                this.transform.Rotate(Vector3.forward * (Time.deltaTime * 0.7f) * 360);
            }
        }
    }

    #endregion
}
