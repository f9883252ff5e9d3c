/*
 * Holds references to the character, prize board and collectable pivots, and forwards item
 * creation, explosion sound and button calls to the GuiBonusSurpriseBox component.
 */
using UnityEngine;

public class BonusSurpriseBoxPivots : MonoBehaviour 
{
	public Transform pivotCharacter;
	public SpriteRenderer spritePivotCollectable;
	public Transform rootBoardPrize;
	public Transform pivotBoardNormal;
	public Transform pivotBoardSizeChange;
	public TextMesh textQuantityConsumables;
	public Animator animator;


	GuiBonusSurpriseBox gui;


	public void Start()
	{
		// If no object has exactly this clone name, Find returns null and this line throws, which
		// leaves gui unset for every forwarding method.
		gui = GameObject.Find( "GuiBonusSurpriseBox(Clone)" ).GetComponent<GuiBonusSurpriseBox>();
	}
	
	public void createItems() 
	{
		gui.createItems();
	}
	
	public void playSoundExplosion() 
	{
		gui.playSoundExplosion();
	}
	
	public void showAcceptButton() 
	{
		gui.showAcceptButton ();
	}
	
	public void showOpenButton() 
	{
		gui.showOpenButton ();
	}

}
