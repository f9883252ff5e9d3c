/*
 * Sets the saved TutorialFinishedAndroid flag to 1 when this object awakes; ArrowIndicator reads
 * this flag.
 */
using UnityEngine;

public class TutorialFinish : MonoBehaviour {


    void Awake()
    {
        PlayerPrefs.SetInt("TutorialFinishedAndroid", 1);
    }
}
