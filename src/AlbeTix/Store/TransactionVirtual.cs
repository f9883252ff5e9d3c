namespace AlbeTix.Store
{
    // A purchase paid with the store's coins.
    public class TransactionVirtual
    {
        /// <summary>
        /// Product and price are fixed at creation.
        /// </summary>
        public TransactionVirtual(Product product, float price)
        {
            this.product = product;
            this.price = price;
        }

        public Product product { get; private set; }

        public float price { get; private set; }
    }
}
