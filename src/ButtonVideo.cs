/*
 * Switches a button between its video and no-video looks. When a rewarded ad is ready and the
 * server allows free-coin ads, the video background and text are shown and the button is enabled.
 * Otherwise the other pair is shown and the button is disabled. Start runs the check once, and
 * CheckVideo is public so other code can run it again.
 */
using AlbeTix;
using UnityEngine;
using UnityEngine.UI;

public class ButtonVideo : MonoBehaviour
{
    [SerializeField]
    private GameObject bgNotVideo;

    [SerializeField]
    private GameObject bgVideo;

    [SerializeField]
    private GameObject textVideo;

    [SerializeField]
    private GameObject textNotVideo;
    
    private void Start()
    {
        CheckVideo();
    }

    public void CheckVideo()
    {
        if (IxviRo.GetInstance().IsRewardedAdAvailableToShow() && ServerParameters.Instance.FreeCoinsAdAvailable)
        {
            bgVideo.SetActive(true);
            textVideo.SetActive(true);

            // A Button component is required on this same GameObject.
            gameObject.GetComponent<Button>().interactable = true;

            bgNotVideo.SetActive(false);
            textNotVideo.SetActive(false);
        }
        else
        {
            bgNotVideo.SetActive(true);
            textNotVideo.SetActive(true);

            bgVideo.SetActive(false);
            textVideo.SetActive(false);

            gameObject.GetComponent<Button>().interactable = false;
        }
    }
}
