/*
 * Runs the loading screen. Once Load sets mustLoad, Update moves state forward one step per frame,
 * loads prefabs and music at fixed steps, and passes progress (capped at 10) to the progress
 * interface. At step 10 the game scene starts loading in the background. It is allowed to activate
 * only after the loading ad closes, which arrives through the IBXListener callback onAdLoadClosed.
 * The object registers as a listener at Start and unregisters at OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using AlbeTix;

public class ResourcesLoader : MonoBehaviour, IBXListener
{
    [SerializeField] private ResourcesLoaderInterface ProgressInterfaceAndroid;

    [SerializeField] private ResourcesLoaderInterface _progressInterface;
    private int state;

    public bool mustLoad;
    public GameObject background;
    private Boolean adShown;
    // Use this for initialization

    private void Start()
    {
        state = 0;
        _progressInterface.State = state;
        IxviRo.GetInstance().AddListener(this);
        StartCoroutine(WaitSendAnalyticsLoading());
    }

    private void OnDestroy()
    {
        IxviRo.GetInstance().RemoveListener(this);
    }

    public void Load()
    {
        mustLoad = true;
    }

    private IEnumerator WaitSendAnalyticsLoading()
    {
        // Waits one frame at a time until the IxviRo instance exists, then starts analytics and
        // records the loading screen.
        while(IxviRo.GetInstance() == null)
        {
            yield return null;
        }

        AnalyticsUtils.InitAnalytics();
        AnalyticsUtils.SaveScreen("GuiLoading");
    }

    // Update is called once per frame
    private void Update()
    {
        // Steps 0, 1, 4, 5 and 6 do no work but still count, so progress moves one step per frame.
        // After step 10 runs, state is 11 and Update returns at once.
        if (!mustLoad || state > 10)
            return;

        switch (state)
        {
            case 2:
                loadPrefab("PrefabsList", true);                             
                // OnLoaded is called right after PrefabsList has been created.
                IxviRo.GetInstance().OnLoaded();
                break;

            case 3: loadPrefab("MaterialsController", true); break;

            case 7: loadMusic("Music/ingame1"); break;
            case 8: loadMusic("Music/ingame2"); break;
            case 9: loadPrefab("SoundManager", true); break;

            case 10:
                StartCoroutine(LoadYourAsyncScene());
                break;
            default:
                break;
        }
        // For example, at step 10 the scene coroutine starts and state becomes 11. The interface
        // still shows 10 because of Mathf.Min.
        state++;
        _progressInterface.State = Mathf.Min(state, 10);
    }

    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("SceneIngame");
        asyncLoad.allowSceneActivation = false;
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            // With activation turned off, Unity's async load stays at 0.9 progress. Activation is
            // switched on only after adShown is set by the ad callback.
            if (asyncLoad.progress >= 0.9f && adShown)
                asyncLoad.allowSceneActivation = true;
            yield return null;
        }
    }

    private void changeScene()
    {
        background.SetActive(true);
        adShown = true;
    }

    private void loadMusic(string pName)
    {
        // The loaded asset is not stored; the return value is discarded.
        Resources.Load(pName);
    }

    private void loadPrefab(string pName, Boolean pPersist)
    {
        // Persisted copies are renamed to pName, which drops the "(Clone)" suffix, and are
        // parented under the object named "Main", which must exist. Copies that are not persisted
        // are destroyed right away.
        GameObject item = Instantiate(Resources.Load(pName)) as GameObject;
        if (pPersist)
        {
            item.name = pName;
            item.transform.parent = GameObject.Find("Main").transform;
        }
        else
            Destroy(item);
    }

    #region IBXListener
    /// <summary>
    /// Closing the loading ad shows the background and lets the waiting scene activate.
    /// </summary>
    public void onAdLoadClosed()
    {
        changeScene();
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdRewardedClosed(bool success)
    {

    }

    public void onAdExitClosed()
    {
        
    }

    public void onConsentResult(bool hasChanged, bool actualValue, bool restartApp)
    {
    }
    #endregion

}
