using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Monedas ya creadas que ObjectSpawner reutiliza para las estelas del jetpack y del pogo.
/// </summary>
public class CoinPool : MonoBehaviour
{
	[SerializeField]
	private GameObject _coin;
	[SerializeField]
	private int _size = 60;

	private List<GameObject> _pool = new List<GameObject>();

	public void Init()
	{
		// An ObjectSpawner must be on the same object. Its Coins transform becomes the parent of
		// the pooled coins.
		Transform parent = GetComponent<ObjectSpawner>().Coins.transform;
		for (int i = 0; i < _size; i++)
		{
			GameObject coin = Instantiate(_coin);
			coin.transform.parent = parent;
			coin.SetActive(false);
			_pool.Add(coin);
		}
	}

	public GameObject GetCoin()
	{
		// las recogidas se destruyen
		_pool.RemoveAll(c => c == null);
		// The first inactive coin is reused. When all are active, the pool grows by one, and the
		// new coin gets no parent.
		foreach (GameObject coin in _pool)
		{
			if (!coin.activeSelf)
			{
				coin.SetActive(true);
				return coin;
			}
		}
		GameObject newCoin = Instantiate(_coin);
		_pool.Add(newCoin);
		return newCoin;
	}
}
