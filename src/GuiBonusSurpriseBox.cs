/*
 * Start picks the prize only once and stores it in _gift, so createItems and Accept both use that
 * same gift. Board and character prizes reuse SurpriseManager's "dia4" and "dia5" daily gifts;
 * every other prize becomes coins. Nothing shows until Open plays the "open" animation, whose
 * events reveal the prize and then the buttons.
 */
using UnityEngine;

/// <summary>
/// Bonus stage surprise box opened after the run: its prize (ProbabilityBonusSurpriseBox) is given through SurpriseManager,
/// then the run's surprise reward, the new record or the game over follows.
/// The box (BonusSurpriseBoxPivots) calls createItems, playSoundExplosion, showAcceptButton and showOpenButton from its animation.
/// </summary>
public class GuiBonusSurpriseBox : MonoBehaviour
{
	public bool isReward;
	public bool newRecord;

	[SerializeField]
	private int[] _coinPacks = { 1000, 2500, 5000 };
	[SerializeField]
	private GameObject _openButton;
	[SerializeField]
	private GameObject _acceptButton;

	private BonusSurpriseBoxPivots _pivots;
	private sDailyGift _gift;

	void Start()
	{
		_pivots = GetComponentInChildren<BonusSurpriseBoxPivots>();
		_openButton.SetActive(false);
		_acceptButton.SetActive(false);

		eBonusSurpriseType prize = GetComponent<ProbabilityBonusSurpriseBox>().getItemRandom();
		switch (prize)
		{
			case eBonusSurpriseType.board:
				_gift = new SurpriseManager().getDailyGift("dia4");
				break;
			case eBonusSurpriseType.character:
				_gift = new SurpriseManager().getDailyGift("dia5");
				break;
			default:
				_gift.Gift = eDailyGift.coin;
				// The prize value indexes _coinPacks, so the coin prizes must be
				// eBonusSurpriseType's values 0 to 2. For example, value 1 gives 2500 coins, and a
				// value of 3 or more would be out of range.
				_gift.Quantity = _coinPacks[(int)prize];
				break;
		}
	}

	public void Open()
	{
		_openButton.SetActive(false);
		_pivots.animator.Play("open");
	}

	public void createItems()
	{
		// Surprise gifts share the coin sprite and quantity label. The quantity text is filled
		// even when those are hidden.
		bool isCollectable = _gift.Gift == eDailyGift.coin || _gift.Gift == eDailyGift.surprise;
		_pivots.spritePivotCollectable.gameObject.SetActive(isCollectable);
		_pivots.textQuantityConsumables.gameObject.SetActive(isCollectable);
		_pivots.textQuantityConsumables.text = Configuration.GetPointLanguage(_gift.Quantity);
		_pivots.rootBoardPrize.gameObject.SetActive(_gift.Gift == eDailyGift.board);
		_pivots.pivotCharacter.gameObject.SetActive(_gift.Gift == eDailyGift.character || _gift.Gift == eDailyGift.skin);
		if (_gift.Gift == eDailyGift.board)
		{
			// Passing false for worldPositionStays makes the board take the pivot's placement
			// instead of keeping its world position.
			Instantiate(Game.Instance.getPrefabsList().getBoard(_gift.Board), _pivots.pivotBoardNormal, false);
		}
	}

	public void playSoundExplosion()
	{
		Game.Instance.Sounds.bonusExplosion();
	}

	public void showAcceptButton()
	{
		_acceptButton.SetActive(true);
	}

	public void showOpenButton()
	{
		_openButton.SetActive(true);
	}

	public void Accept()
	{
		new SurpriseManager().giveDailyGift(_gift);
		// The opener sets isReward and newRecord. isReward is checked first, and only the
		// game-over branch destroys this screen here.
		if (isReward)
		{
			Game.Instance.changeGui("GuiRewards");
		}
		else if (newRecord)
		{
			Game.Instance.changeGui("GuiNewRecord");
		}
		else
		{
			Game.Instance.GameState = eGameState.showgameover;
			Destroy(gameObject);
		}
	}
}
