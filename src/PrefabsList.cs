/*
 * Stores the inspector-assigned prefabs and hands them out by kind or by name. Each array getter
 * gives find a predicate, and find collects every matching entry and returns one of them at
 * random, or null when nothing matches, so several prefabs of one kind add variety. Only getPlayer
 * instantiates; the other getters and Jaula return the stored prefab itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs del juego (personajes, guardia, jaula, calles, obstaculos, power-ups, tablas, GUIs) y fuentes por idioma.
/// </summary>
public class PrefabsList : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _players;
	[SerializeField]
	private GameObject _guard;
	[SerializeField]
	private GameObject _jaula;
	[SerializeField]
	private GameObject[] _streets;
	[SerializeField]
	private GameObject[] _obstacles;
	[SerializeField]
	private GameObject[] _powerUps;
	[SerializeField]
	private GameObject[] _surpriseBonus;
	[SerializeField]
	private GameObject[] _boards;
	[SerializeField]
	private GameObject[] _gui;

	public Font NormalFont;
	public Font RussianFont;
	public Material Normal3DTextMaterial;
	public Material Russian3DTextMaterial;

	public GameObject Jaula
	{
		get { return _jaula; }
	}

	// Crea el personaje: los prefabs se llaman "Player" + numero del personaje.
	public GameObject getPlayer(eCharacterType pType)
	{
		// character1 is 1, so it looks for "Player1"; with no match find returns null and
		// Instantiate throws ArgumentException.
		return Instantiate(find(_players, p => p.name == "Player" + (int)pType));
	}

	public GameObject getGuard()
	{
		return _guard;
	}

	public GameObject getGui(string pName)
	{
		return find(_gui, g => g.name == pName);
	}

	public GameObject getStreet(eStreetType pType)
	{
		return find(_streets, s => s.GetComponent<StreetController>().StreetType == pType);
	}

	// Cada calle tiene varios juegos de obstaculos: uno al azar, o null si no tiene.
	public GameObject getObstacle(eStreetType pType)
	{
		return find(_obstacles, o => o.GetComponent<ObstacleController>().StreetType == pType);
	}

	public GameObject getPowerUp(ePowerUpType pType)
	{
		return find(_powerUps, p => p.GetComponent<PowerUpController>().PowerUpType == pType);
	}

	public GameObject getSurpriceBonus(eTypeSurpriseBonus pType)
	{
		return find(_surpriseBonus, b => b.GetComponent<BonusController>().typeSurprise == pType);
	}

	public GameObject getBoard(eBoardType pType)
	{
		return find(_boards, b => b.GetComponent<BoardController>()._boardType == pType);
	}

	private static GameObject find(GameObject[] pList, Func<GameObject, bool> pMatch)
	{
		List<GameObject> found = new List<GameObject>();
		for (int i = 0; i < pList.Length; i++)
		{
			if (pMatch(pList[i]))
			{
				found.Add(pList[i]);
			}
		}
		// Random.Range with ints excludes its upper bound: with 3 matches it picks index 0, 1 or
		// 2, each equally likely.
		return found.Count > 0 ? found[UnityEngine.Random.Range(0, found.Count)] : null;
	}
}
