/*
 * Holds one currency's id, stock amount and display name, with a string-dictionary form that
 * carries only the stock under the "Stock" key. Deserialize reads back what Serialize writes, and
 * both are virtual so a subclass can override them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace AlbeTix.Store
{
    [Serializable]
    public class Currency
    {
        [SerializeField]
        private string m_id;
        [SerializeField]
        private float m_stock;
        [SerializeField]
        private string m_name;

        public Currency(string id, float stock, string name)
        {
            this.id = id;
            this.stock = stock;
            this.name = name;
        }

        public string id
        {
            get
            {
                return this.m_id;
            }
            set
            {
                this.m_id = value;
            }
        }

        public float stock
        {
            get
            {
                return this.m_stock;
            }
            set
            {
                this.m_stock = value;
            }
        }

        public string name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        /// <summary>
        /// Only the stock is written; id and name are left out, so a restore through Deserialize
        /// keeps whatever id and name the instance already has.
        /// </summary>
        public virtual Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Stock", this.stock.ToString());
            
            return dict;
        }

        /// <summary>
        /// Returns false only for a null dictionary. A dictionary without "Stock" still returns
        /// true and leaves stock unchanged. A non-numeric value makes float.Parse throw instead of
        /// returning false.
        /// </summary>
        public virtual bool Deserialize(Dictionary<string, string> keys)
        {
            if (keys == null)
            {
                return false;
            }
            if (keys.ContainsKey("Stock"))
            {
                this.stock = float.Parse(keys["Stock"]);
            }
            return true;
        }
    }
}
