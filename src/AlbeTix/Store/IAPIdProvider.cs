/*
 * Stores one in-app purchase id for each of six stores and mirrors them into the `all` array in a
 * fixed order: Google Play, iTunes, Amazon, Samsung, Yandex, Nokia. Set, AnyValidId and Contains
 * refresh that array before they use it. Changes made through the single-store setters therefore
 * show up in `all` only after one of those three methods runs.
 */
using System;
using UnityEngine;

namespace AlbeTix.Store
{
    [Serializable]
    public class IAPIdProvider
    {

        [SerializeField]
        private string m_googlePlay;
        [SerializeField]
        private string m_itunes;
        [SerializeField]
        private string m_amazon;
        [SerializeField]
        private string m_samsung;
        [SerializeField]
        private string m_yandex;
        [SerializeField]
        private string m_nokia;
        /// <summary>
        /// Not serialized, and null until UpdateAll first runs.
        /// </summary>
        private string[] m_all;

        /// <summary>
        /// Goes through Set, so `all` is filled as soon as the instance is built.
        /// </summary>
        public IAPIdProvider(string gplay, string itunes, string amazon, string samsung, string yandex, string nokia)
        {
            this.Set(gplay, itunes, amazon, samsung, yandex, nokia);
        }

        /// <summary>
        /// Leaves `all` null until Set, AnyValidId or Contains is called.
        /// </summary>
        public IAPIdProvider()
        {
        }

        public string googlePlay
        {
            get
            {
                return this.m_googlePlay;
            }
            set
            {
                this.m_googlePlay = value;
            }
        }

        public string itunes
        {
            get
            {
                return this.m_itunes;
            }
            set
            {
                this.m_itunes = value;
            }
        }

        public string amazon
        {
            get
            {
                return this.m_amazon;
            }
            set
            {
                this.m_amazon = value;
            }
        }

        public string samsung
        {
            get
            {
                return this.m_samsung;
            }
            set
            {
                this.m_samsung = value;
            }
        }

        public string yandex
        {
            get
            {
                return this.m_yandex;
            }
            set
            {
                this.m_yandex = value;
            }
        }

        public string nokia
        {
            get
            {
                return this.m_nokia;
            }
            set
            {
                this.m_nokia = value;
            }
        }

        /// <summary>
        /// Returns the internal array itself, holding the values from the last UpdateAll. It can be
        /// null on an instance made with the parameterless constructor.
        /// </summary>
        public string[] all
        {
            get
            {
                return this.m_all;
            }
        }

        /// <summary>
        /// All six ids are assigned before the array is refreshed, so `all` always matches this
        /// call's arguments.
        /// </summary>
        public void Set(string gplay, string itunes, string amazon, string samsung, string yandex, string nokia)
        {
            this.googlePlay = gplay;
            this.itunes = itunes;
            this.amazon = amazon;
            this.samsung = samsung;
            this.yandex = yandex;
            this.nokia = nokia;
            this.UpdateAll();
        }

        /// <summary>
        /// The array is refreshed first, so ids set through the properties are counted. Null and
        /// empty strings are not valid. For example, if only amazon is "x", this returns true at
        /// index 2.
        /// </summary>
        public bool AnyValidId()
        {
            this.UpdateAll();
            foreach (string candidateId in this.all)
            {
                if ((candidateId != null) && (candidateId.Length > 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses exact, case-sensitive string equality and skips null entries. A null `iap` never
        /// matches, because `Equals(null)` on a non-null string is false.
        /// </summary>
        public bool Contains(string iap)
        {
            this.UpdateAll();
            foreach (string candidateId in this.all)
            {
                if ((candidateId != null) && candidateId.Equals(iap))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Allocates the six-slot array once and then overwrites it in place. Any caller holding
        /// the array from `all` sees the new values.
        /// </summary>
        private void UpdateAll()
        {
            if (m_all == null)
            {
                this.m_all = new string[6];
            }
            this.m_all[0] = this.googlePlay;
            this.m_all[1] = this.itunes;
            this.m_all[2] = this.amazon;
            this.m_all[3] = this.samsung;
            this.m_all[4] = this.yandex;
            this.m_all[5] = this.nokia;
        }
    }
}
