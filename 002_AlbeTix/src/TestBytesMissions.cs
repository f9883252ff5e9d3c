using UnityEngine;

public class TestBytesMissions : MonoBehaviour {

	byte[] bytes;



	public void Serialize()
	{

		bytes = MissionManager.Instance.getByteSave ();
	}

	public void Load()
	{
		MissionManager.Instance.LoadMissionByByte (bytes,0,bytes.Length);

	}
}
