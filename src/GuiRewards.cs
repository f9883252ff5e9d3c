using UnityEngine;

/// <summary>
/// Prize of the run's surprise box: shows the child SurpriseController of Game.SurpriseType and gives it on accept.
/// </summary>
public class GuiRewards : MonoBehaviour
{
	private SurpriseController _surprise;

	void Awake()
	{
		foreach (SurpriseController surprise in GetComponentsInChildren<SurpriseController>(true))
		{
			// Only the first child matching Game.SurpriseType is shown. If none match, _surprise
			// stays null.
			bool isPrize = _surprise == null && surprise.SurpriseType == Game.Instance.SurpriseType;
			surprise.gameObject.SetActive(isPrize);
			if (isPrize)
			{
				_surprise = surprise;
			}
		}
	}

	public void Accept()
	{
		new SurpriseManager().giveSurprise(_surprise);
		// The new record screen comes before game over.
		if (Game.Instance.NewRecord)
		{
			Game.Instance.changeGui("GuiNewRecord");
		}
		else
		{
			Game.Instance.GameState = eGameState.showgameover;
		}
		Destroy(gameObject);
	}
}
