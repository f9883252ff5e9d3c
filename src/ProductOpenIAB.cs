/*
 * A store product that also carries SkuDetails; the constructor passes every argument unchanged to
 * the base Product.
 */
using System;
using OnePF;
using UnityEngine;
using AlbeTix;
using AlbeTix.Store;

[Serializable]
public class ProductOpenIAB: Product
{
   public ProductOpenIAB
   (
      string id, IAPIdProvider iaps, string name,
      string description, float quantity
   ) : base(id, iaps, name, description, quantity)
   {
   }

   public SkuDetails details { get; set; }
}
