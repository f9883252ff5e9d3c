/*
 * Store product carrying a power-up type; the constructor forwards all its arguments to the base
 * and leaves PowerUpType at its default.
 */
using UnityEngine;
using AlbeTix.Store;


[System.Serializable]
public class ProductPowerUpUpgrade : Product
{
    [SerializeField]  public ePowerUpType PowerUpType;

    public ProductPowerUpUpgrade(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
    {
    }


}
