/// <summary>
/// Singleton bootstrap: the first instance survives scene loads, caps the frame rate and speeds up
/// game time, then in Start applies language, input and test settings before loading resources. Any
/// later copy destroys itself in Awake.
/// </summary>
public class Main : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private bool Reset;
    [UnityEngine.SerializeField]
    private bool _testVersion;
    [UnityEngine.SerializeField]
    private ResourcesLoader loader;

    private static Main s_instance = null;

    private void Awake()
    {
        UnityEngine.Application.targetFrameRate = 60;

        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the slot, so destroying a duplicate leaves the live
        // one in place.
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    void Initialize()
    {
        // A time scale of 1.1 makes game time run 10% faster than real time.
        UnityEngine.Time.timeScale = 1.1f;
    }

    // Use this for initialization
    private void Start()
    {
        IxviRo.GetInstance().SetApplicationLanguage(IxviRo.GetInstance().GetApplicationLanguage());

        UnityEngine.Input.multiTouchEnabled = false;

        // The flag is set before Load so it is already in place when loading runs.
        Configuration.Instance.TestVersion = _testVersion;
        loader.Load();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
