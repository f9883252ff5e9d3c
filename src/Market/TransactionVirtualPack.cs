/*
 * Buys a number of product packs with currency, one pack at a time. For each unit it checks funds
 * for one Price and gives the pack itself. It then gives every PackItem, resolving the item id
 * first as a product and otherwise as a currency, and takes one Price. The loop stops at the first
 * failing step, and units handled before it stay given and paid. Quantity is held as a whole
 * number.
 */
using UnityEngine;

namespace Market
{
    public class TransactionVirtualPack : ITransaction
    {
        #region Fields
        private float m_price;
        /// <summary>
        /// Kept as int because packs are handled one at a time; the Quantity setter truncates, so
        /// 2.9 becomes 2.
        /// </summary>
        private int m_quantity;
        private ProductPack m_Product;
        private Currency m_currency;
        private bool m_buyOnce;
        #endregion

        #region Constructor
        public TransactionVirtualPack(float price, int quantity, ProductPack Product, Currency currency, bool buyOnce)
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
                m_quantity = (int)value;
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
                // An explicit cast: assigning a Product that is not a ProductPack throws
                // InvalidCastException.
                m_Product = (ProductPack)value;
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

            // The total is checked first; with Price 5 and 4 packs, the store must hold 20. With a
            // quantity of 0 the loop never runs, and this check alone decides the result.
            bool success = Store.Current.Enough(Exchange, Price * m_quantity);
            // The success condition ends the loop at the first failed unit.
            for (int i = 0; success && i < m_quantity; i ++ )
            {
                // Funds are checked again for each unit, because earlier units have already taken
                // payment.
                if (Store.Current.Enough(Exchange, Price))
                {
                    if (Store.Current.Give(Product, 1f))
                    {
                        foreach (PackItem packItem in m_Product.Items)
                        {
                            // Ids are matched against products first. An id that names both a
                            // product and a currency is given as the product, and one that names
                            // neither is skipped.
                            Product product = Store.Current.FindProduct(packItem.item);
                            if (product != null)
                            {
                                // The results of Give for pack contents are ignored, so a failed
                                // item does not fail the purchase.
                                Store.Current.Give(product, packItem.quantity);
                            }
                            else
                            {
                                Currency currency = Store.Current.FindCurrency(packItem.item);
                                if (currency != null)
                                {
                                    Store.Current.Give(currency, packItem.quantity);
                                }
                            }
                        }

                        // Payment is taken after the pack and its items were given. If Take fails
                        // here, they stay given while the transaction reports Fail.
                        if (!Store.Current.Take(Exchange, Price))
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }

            if (success)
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
