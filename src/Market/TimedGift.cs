/*
 * Grants a fixed amount of one currency again and again, each time a wait made of days, minutes
 * and seconds has passed since the last reward. Awake sets the reward date to the moment the
 * component wakes, so the first gift is due one full wait later. Every LateUpdate compares the
 * time elapsed with the total wait. When the gift is due and the currency exists, it gives the
 * gift through Store.Current, raises GiftReceived with the change in stock and resets the reward
 * date. TimeElapsed and TimeLeft read the same virtual RewardDate, so overriding it moves both the
 * schedule and the countdown.
 */
using UnityEngine;
using System;

namespace Market
{
    public class TimedGift : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private string m_currencyId;

        [SerializeField]
        private float m_gift;

        [SerializeField]
        private float m_daysToWait;

        [SerializeField]
        private float m_minutesToWait;

        [SerializeField]
        private float m_secondsToWait;

        [SerializeField]
        private StorageSJSON m_storage;

        private DateTime m_rewardDate;
        #endregion

        #region Properties
        public string CurrencyId
        {
            get { return m_currencyId; } set { m_currencyId = value; }
        }

        public Currency Currency
        {
            // The currency is looked up again on every read and can be null; LateUpdate skips
            // giving in that case.
            get { return Store.Current.FindCurrency(CurrencyId); }
        }

        public float Gift
        {
            get { return m_gift; } set { m_gift = value; }
        }

        public float DaysToWait
        {
            get { return m_daysToWait; } set { m_daysToWait = value; }
        }

        public float MinutesToWait
        {
            get { return m_minutesToWait; } set { m_minutesToWait = value; }
        }

        public float SecondsToWait
        {
            get { return m_secondsToWait; } set { m_secondsToWait = value; }
        }

        /// <summary>
        /// RewardDate marks the start of the current wait; LateUpdate sets it to now after each
        /// gift.
        /// </summary>
        public virtual DateTime RewardDate
        {
            get { return m_rewardDate; } set { m_rewardDate = value; }
        }
        #endregion

        #region Events
        public delegate void GiftTimeHandler(float coinsReceived);

        public event GiftTimeHandler GiftReceived;
        #endregion

        #region MonoBehaviour methods
        private void Awake()
        {
            m_rewardDate = DateTime.Now;
        }
        
        private void LateUpdate()
        {
            TimeSpan elapsed = TimeElapsed();
            //comprobar si ha pasado tiempo suficiente
            if (elapsed >= TimeSpan.FromDays(DaysToWait) + TimeSpan.FromMinutes(MinutesToWait) + TimeSpan.FromSeconds(SecondsToWait))
            {
                Currency currency = Currency;
                if (currency != null)
                {
                    // Listeners get the real change in stock, not Gift, so if Give adds a
                    // different amount the event reports that amount.
                    float stock = currency.Stock;
                    Store.Current.Give(currency, Gift);
                    stock = currency.Stock - stock;

                    if (GiftReceived != null)
                    {
                        GiftReceived(stock);
                    }

                    // The reset happens only when the currency exists. Otherwise the check stays
                    // true and is repeated on every frame.
                    RewardDate = DateTime.Now;
                }
            }
        }
        #endregion

        #region Public methods
        public TimeSpan TimeElapsed()
        {
            return DateTime.Now - RewardDate;
        }

        public TimeSpan TimeLeft()
        {
            DateTime nextDate = RewardDate;
            nextDate = nextDate.AddDays(DaysToWait);
            nextDate = nextDate.AddMinutes(MinutesToWait);
            nextDate = nextDate.AddSeconds(SecondsToWait);

            // With a wait of 5 minutes and 30 seconds and 3 minutes already elapsed, this returns
            // 2 minutes 30 seconds. It turns negative once the gift is overdue and not yet given.
            return nextDate - DateTime.Now;
        }
        #endregion
    }
}
