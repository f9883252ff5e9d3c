/*
 * Store product carrying a board type; the constructor only forwards its arguments to the base,
 * leaving BoardType at its default.
 */
using UnityEngine;
using AlbeTix.Store;

[System.Serializable]
public class ProductBoard : Product
{
    [SerializeField] public eBoardType BoardType;

    public ProductBoard(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
    {
    }
}
