/*
 * Keeps the bytes MissionManager.getByteSave returns and later hands them all to
 * LoadMissionByByte; Load does nothing until Serialize has run.
 */
using UnityEngine;

public class TestBytesMissions : MonoBehaviour {

	byte[] bytes;



	public void Serialize()
	{

		bytes = MissionManager.Instance.getByteSave ();
	}

	public void Load()
	{
		if (bytes == null) return;
		MissionManager.Instance.LoadMissionByByte (bytes,0,bytes.Length);

	}
}
