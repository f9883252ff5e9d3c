/*
 * Relays each parameterless call to the same-named method on Game.Instance.Sounds, so callers that
 * reach only this object can trigger these sounds without holding any other reference.
 */
using UnityEngine;

public class SoundsAnimator : MonoBehaviour
{
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public void PlayJaula()
	{
		Game.Instance.Sounds.PlayJaula ();
	}
	public void PlayGolpePechoIntro()
	{
		Game.Instance.Sounds.PlayGolpePechoIntro ();
	}
	public void PlayGolpePechoAtrapa()
	{
		Game.Instance.Sounds.PlayGolpePechoAtrapa ();
	}
	public void PlayCharacterPaso()
	{
		Game.Instance.Sounds.PlayCharacterPaso ();
	}
	public void PlayCharacterPasoShoes()
	{
		Game.Instance.Sounds.PlayCharacterPasoShoes ();
	}

}
