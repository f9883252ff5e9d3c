/*
 * Runs a fixed list of child transactions in order and reports one combined result. Excecute hooks
 * this object's handlers to each child's Success and Fail, then executes that child. Each child
 * success raises a shared counter, and Success fires once the counter reaches the number of
 * children. Each child failure forwards Fail at once, so Fail can fire several times in one run.
 * Children that already succeeded are not undone when a later one fails. The product-related
 * properties return zero, null or false and ignore writes.
 */
using System.Collections.Generic;

namespace Market
{
    public class TransactionMultiple : ITransaction
    {
        #region Fields
        private ITransaction[] m_transactions;

        /// <summary>
        /// Counts child successes in the current run; Excecute resets it.
        /// </summary>
        private int m_successN;
        #endregion

        #region Constructor
        public TransactionMultiple(IEnumerable<ITransaction> transactions)
        {
            m_successN = 0;

            SetTransactions(transactions);
        }
        #endregion

        #region Propertie
        public float Price
        {
            get { return 0f; }
            set { }
        }

        public float Quantity
        {
            get
            {
                return 0f;
            }
            set { }
        }

        public Product Product
        {
            get
            {
                return null;
            }
            set { }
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
            get { return false; }
            set { }
        }

        /// <summary>
        /// The setter rebuilds the array from the given sequence. Handlers attached to children of
        /// the old array stay attached.
        /// </summary>
        public ITransaction[] Transactions
        {
            get { return m_transactions; }
            set { SetTransactions(value); }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// The sequence is enumerated twice: once to count the items and once to copy them. It must
        /// yield the same items on both passes. The array is a snapshot, so later changes to the
        /// source are not seen.
        /// </summary>
        protected void SetTransactions(IEnumerable<ITransaction> transactions)
        {
            int numberTransactions = 0;
            IEnumerator<ITransaction> iterator = transactions.GetEnumerator();

            while (iterator.MoveNext())
            {
                numberTransactions++;
            }

            m_transactions = new ITransaction[numberTransactions];

            numberTransactions = 0;
            foreach (ITransaction Transaction in transactions)
            {
                m_transactions[numberTransactions++] = Transaction;
            }
        }
        #endregion

        #region ITransaction methods
        public void Excecute()
        {
            // Restarting the count makes a repeated Excecute need every child to succeed again.
            m_successN = 0;
            foreach (ITransaction Transaction in m_transactions)
            {
                // Removing the handlers before adding them keeps each child at one subscription
                // across repeated runs; a second subscription would count one success twice.
                // Delegates built from the same instance method compare equal, so the removal
                // matches the earlier one.
                Transaction.Success -= new TransactionHandler(TransactionSuccess);
                Transaction.Fail -= new TransactionHandler(TransactionFail);
                Transaction.Success += new TransactionHandler(TransactionSuccess);
                Transaction.Fail += new TransactionHandler(TransactionFail);
                Transaction.Excecute();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// With two failing children, Fail is raised twice, once for each child.
        /// </summary>
        private void TransactionFail(ITransaction transaction)
        {
            if (Fail != null)
            {
                Fail(this);
            }
        }

        private void TransactionSuccess(ITransaction transaction)
        {
            m_successN++;

            // With three children, Success fires on the third success, when the counter reaches 3.
            // An empty list runs nothing, so no event fires.
            if (m_successN >= m_transactions.Length && Success != null)
            {
                Success(this);
            }
        }
        #endregion

        #region Events
        public event TransactionHandler Success;

        public event TransactionHandler Fail;
        #endregion
    }
}
