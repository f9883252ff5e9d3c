/*
 * End-of-event popup. Start checks the special coin stock and either shows the ended message or
 * gifts board29 and saves the store. Input from the base class is routed to close, equip or OK; OK
 * starts the animation, which can then call PlayBoardParticles.
 */
using UnityEngine;

public class GuiEasterEnded : AGuiBase
{
	
	[SerializeField] private GameObject close_btn1;
	[SerializeField] private GameObject close_btn2;
	[SerializeField] private GameObject ok_btn;
	[SerializeField] private GameObject equip_btn;
	
	
	[SerializeField] private GameObject easterEnded;
	[SerializeField] private GameObject boardGifted;
	[SerializeField] private GameObject ParticlesGO;
	
	
	protected override void Start()
	{
		base.Start();
		
		// A gift is given only when the stock is 89 to 98. For example, 92 fails both tests (92 <
		// 99 and 102 >= 99), so board29 is gifted, while 50 gives 60 < 99 and shows the ended
		// message.
		if(MyStore.Instance.FindSpecialCoin().stock >= 99 || (MyStore.Instance.FindSpecialCoin().stock + 10) < 99)
		{
			easterEnded.SetActive(true);
			boardGifted.SetActive(false);
			
		}
		else
		{
			easterEnded.SetActive(false);
			boardGifted.SetActive(true);

			// Sets the board's stock to 1, not adding to it, and then saves right away.
			MyStore.Instance.FindProduct(eBoardType.board29.ToString()).stock = 1;

			MyStore.Instance.Save(); 
		}
	}
	
	/// <summary>
	/// A button counts only when it is active in the hierarchy, so hidden buttons ignore hits.
	/// </summary>
	protected override void CheckInput(GameObject go)
	{
		if (go == this.close_btn1  	&& this.close_btn1.activeInHierarchy)
			this.Cancel();
		else if (go == this.close_btn2  	&& this.close_btn2.activeInHierarchy)
			this.Cancel();
		else if (go == this.equip_btn && this.equip_btn.activeInHierarchy)
			this.Equip();
		else if (go == this.ok_btn && this.ok_btn.activeInHierarchy)
			this.OK();
	}
	
	protected override void Cancel()
	{
		// Needs a GuiMainMenu clone in the scene, which gets its ad bubbles reset before this
		// popup closes.
		GameObject.Find("GuiMainMenu(Clone)").GetComponent<GuiMainMenu>().initAdBubbles();
		Destroy(this.gameObject);
	}
	
	private void Equip()
	{
		Configuration.Instance.setBoardType(eBoardType.board29);
		Game.Instance.getPlayerController().setBoard(Game.Instance.getPrefabsList().getBoard(eBoardType.board29));
		Cancel();
	}
	
	private void OK()
	{
		this.GetComponent<Animator>().SetTrigger("StartAnimation");
	}
	
	/// <summary>
	/// Plays every particle system under ParticlesGO, including the children of each system.
	/// </summary>
	public void PlayBoardParticles()
	{
		ParticleSystem[] particles = ParticlesGO.GetComponentsInChildren<ParticleSystem>();
		
		for (int i = particles.Length - 1; i >= 0; i--)
		{
			particles[i].Play(true);
		}
	}
	
}
