using UnityEngine;

public class ShowCloudMenu : MonoBehaviour 
{
	[SerializeField]
	private bool showOnConnected = true;
	
	void Update () 
	{
		CheckDisplayMenu();
	}
	
	private void CheckDisplayMenu()
	{
		if(showOnConnected)
		{
			if(GoogleServiceManager.instance.IsPlayerConnected())
			{
				this.gameObject.SetActive(true);
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			if(GoogleServiceManager.instance.IsPlayerConnected())
			{
				this.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(true);
			}
		}
	}
}
