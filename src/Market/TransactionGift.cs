/*
 * Gives a product for free. Price always reads 0 and Exchange always reads null, and writes to
 * them are ignored. Excecute raises Fail at once when the transaction is buy-once and the product
 * is already bought. Otherwise it calls Store.Current.Give with Quantity and raises Success or
 * Fail according to the result. Both events fire synchronously inside Excecute, so handlers must
 * be attached before it is called.
 */
namespace Market
{
    public class TransactionGift : ITransaction
    {
        #region Fields
        private float m_quantity;
        private Product m_Product;
        private bool m_buyOnce;
        #endregion

        #region Constructor
        public TransactionGift(float quantity, Product Product, bool buyOnce)
        {
            m_quantity = quantity;
            m_Product = Product;
            m_buyOnce = buyOnce;
        }
        #endregion

        #region Propertie
        public float Price
        {
            get { return 0f; }
            // The setter discards the value, so a gift always costs nothing.
            set { }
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
                return null;
            }
            set { }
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
            // The buy-once check comes before any giving, so a refused gift leaves the store
            // unchanged.
            if (BuyOnce && Product.IsBought())
            {
                if (Fail != null)
                {
                    Fail(this);
                }
                return;
            }

            // Give's boolean result alone decides which event fires, and exactly one event fires
            // per call.
            if (Store.Current.Give(Product, Quantity))
            {
                if (Success != null)
                {
                    Success(this);
                }
            }
            else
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
