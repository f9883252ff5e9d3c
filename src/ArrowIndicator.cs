/*
 * Decides in Awake whether the cartel object is shown, using a run threshold kept in PlayerPrefs
 * together with the run count from Configuration and two other saved flags.
 */
using UnityEngine;

public class ArrowIndicator : MonoBehaviour
{
    [SerializeField]
    private int numberRunAfterDestroy;
    [SerializeField]
    private GameObject cartel;

    void Awake()
    {
        var runGame = PlayerPrefs.GetInt("canRunShowCartel", 0); 

        // A stored 0 means no threshold has been saved yet. For example, run 5 with
        // numberRunAfterDestroy 3 stores 8.
        if (runGame == 0)
        {
            runGame = Configuration.Instance.getGameRun() + numberRunAfterDestroy;
            PlayerPrefs.SetInt("canRunShowCartel", runGame);
        }
        
        
		// Hidden once the run count passes the threshold, when VsGame is above 2, or while
		// TutorialFinishedAndroid is still 0.
		if (Configuration.Instance.getGameRun() > runGame || PlayerPrefs.GetInt("VsGame") > 2 || PlayerPrefs.GetInt("TutorialFinishedAndroid", 0) == 0)
        {
            cartel.SetActive(false);
        }
        else
        {
            cartel.SetActive(true);
        }
    }
}
