/*
 * Buys a quantity of a product, paid in an in-game currency at a unit price. Excecute first fails
 * buy-once products that are already bought. It then checks through Store.Current that enough of
 * Exchange is held, gives the product and takes the payment. The && chain runs each step only if
 * the previous one returned true. Exactly one of Success or Fail is raised per call.
 */
namespace Market
{
    public class TransactionVirtual : ITransaction
    {
        #region Fields
        private float m_price;
        private float m_quantity;
        private Product m_Product;
        private Currency m_currency;
        private bool m_buyOnce;
        #endregion

        #region Constructor
        /// <summary>
        /// Price is the cost of one unit in the given currency; the total charged is Price times
        /// Quantity.
        /// </summary>
        public TransactionVirtual(float price, float quantity, Product Product, Currency currency, bool buyOnce)
        {
            m_price = price;
            m_currency = currency;
            m_quantity = quantity;
            m_Product = Product;
            m_buyOnce = buyOnce;
        }
        #endregion

        #region Propertie
        public float Price
        {
            get
            {
                return m_price;
            }
            set
            {
                m_price = value;
            }
        }

        public float Quantity
        {
            get
            {
                return m_quantity;
            }
            set
            {
                m_quantity = value;
            }
        }

        public Product Product
        {
            get
            {
                return m_Product;
            }
            set
            {
                m_Product = value;
            }
        }

        public Currency Exchange
        {
            get
            {
                return m_currency;
            }
            set
            {
                m_currency = value;
            }
        }

        public bool BuyOnce
        {
            get { return m_buyOnce; }
            set { m_buyOnce = value; }
        }
        #endregion

        #region ITransaction methods
        public void Excecute()
        {
            if (BuyOnce && Product.IsBought())
            {
                if (Fail != null)
                {
                    Fail(this);
                }
                return;
            }

            // The flag makes sure Fail is raised only when the whole chain did not complete.
            bool success = false;
            // With Price 10 and Quantity 3, the store must hold 30 of Exchange. The product is
            // given before payment is taken, so if Take returns false after Give succeeded, the
            // product stays given and Fail is raised.
            if (Store.Current.Enough(Exchange, Price * Quantity) && Store.Current.Give(Product, Quantity) &&
                Store.Current.Take(Exchange, Price * Quantity))
            {
                if (Success != null)
                {
                    Success(this);
                }

                success = true;
            }

            if(!success)
            {
                if (Fail != null)
                {
                    Fail(this);
                }
            }
        }
        #endregion

        #region Events
        public event TransactionHandler Success;

        public event TransactionHandler Fail;
        #endregion
    }
}
