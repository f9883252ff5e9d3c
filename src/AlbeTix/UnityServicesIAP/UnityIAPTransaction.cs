namespace AlbeTix.UnityServicesIAP
{
    // A purchase paid with real money through Unity IAP.
    public class UnityIAPTransaction
    {
        /// <summary>
        /// The product is fixed at creation.
        /// </summary>
        public UnityIAPTransaction(UnityIAPProduct product)
        {
            this.product = product;
        }

        public UnityIAPProduct product { get; private set; }
    }
}
