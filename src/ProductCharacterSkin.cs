/*
 * Store product that pairs a character type with a skin type; neither field is set by the
 * constructor, which only forwards its arguments to the base.
 */
using UnityEngine;
using AlbeTix.Store;

[System.Serializable]
public class ProductCharacterSkin : Product
{
    [SerializeField]  public eCharacterType CharacterType;

    [SerializeField]  public eSkinType SkinType;

    public ProductCharacterSkin(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
    {
    }
}
