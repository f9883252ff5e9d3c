/*
 * Store product carrying a character type; the constructor only forwards its arguments to the
 * base, leaving CharacterType at its default.
 */
using UnityEngine;
using AlbeTix.Store;

[System.Serializable]
public class ProductCharacter : Product
{
    [SerializeField] public eCharacterType CharacterType;

    public ProductCharacter(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
    {
    }
}
