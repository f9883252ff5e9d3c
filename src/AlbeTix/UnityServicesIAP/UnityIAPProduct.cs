using AlbeTix.Store;

namespace AlbeTix.UnityServicesIAP
{
    [System.Serializable]
    public class UnityIAPProduct : Store.Product
    {
        /// <summary>
        /// data is not set here and must be assigned separately.
        /// </summary>
        public UnityIAPProduct(string id, IAPIdProvider inapId, string name, string description, float quantity) : base(id, inapId, name, description, quantity)
        {
        }

        // The store's details (localized price...), null until they load.
        public UnityEngine.Purchasing.ProductMetadata data { get; set; }
    }
}
