/*
 * Shows or hides all child objects every frame according to the player's connection state.
 */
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
		// true shows the children while connected, and false shows them while disconnected.
		if(showOnConnected)
		{
			if(GoogleServiceManager.instance.IsPlayerConnected())
			{
				SetMenuActive(true);
			}
			else
			{
				SetMenuActive(false);
			}
		}
		else
		{
			if(GoogleServiceManager.instance.IsPlayerConnected())
			{
				SetMenuActive(false);
			}
			else
			{
				SetMenuActive(true);
			}
		}
	}

	// The object itself stays active, so that Update goes on checking the connection.
	private void SetMenuActive(bool active)
	{
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(active);
		}
	}
}
