/*
 * Unity IAP product that describes a bundle's contents through serialized fields; the constructor
 * only forwards its arguments to the base and sets none of them.
 */
using UnityEngine;
using AlbeTix.Store;
using AlbeTix.UnityServicesIAP;

[System.Serializable]
public class StarterPackProduct : UnityIAPProduct
{
    /// <summary>
    /// Header only adds a label above these fields in the Unity Inspector and has no effect at
    /// runtime.
    /// </summary>
    [Header("Setting pack")]
    [SerializeField] public eBoardType[] boards;
    [SerializeField] public int numberCharacter;
    [SerializeField] public int coins;
    [SerializeField] public int quantityBoards;

    public StarterPackProduct(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
    {
    }
}
