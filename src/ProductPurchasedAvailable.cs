/*
 * Product subclass that adds no fields; its constructor only forwards its five arguments to the
 * base.
 */
using UnityEngine;
using AlbeTix.Store;


[System.Serializable]
public class ProductPurchasedAvailable : Product
{
    public ProductPurchasedAvailable(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
    {
    }
}
