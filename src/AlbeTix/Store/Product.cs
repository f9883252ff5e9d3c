/*
 * Holds a store product's fixed details and its owned stock, which Unity saves through the private
 * [SerializeField] fields. The constructor sets every field except stock, which starts at 0 and
 * changes only through the stock setter or Deserialize. Serialize and Deserialize exchange only
 * the stock, as text under the key "Stock". Both are virtual, so a subclass can add its own keys.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace AlbeTix.Store
{
    [Serializable]
    public class Product
    {
        [SerializeField]
        private string m_id;
        [SerializeField]
        private IAPIdProvider m_iapIds;
        [SerializeField]
        private string m_name;
        [SerializeField]
        private string m_description;
        [SerializeField]
        private float m_quantity;
        [SerializeField]
        private float m_stock;

        public Product(string id, IAPIdProvider iapIds, string name, string description, float quantity)
        {
            this.m_id = id;
            this.m_iapIds = iapIds;
            this.m_name = name;
            this.m_description = description;
            this.m_quantity = quantity;
        }

        public string id
        {
            get
            {
                return this.m_id;
            }
        }

        public string name
        {
            get
            {
                return this.m_name;
            }
        }

        public string description
        {
            get
            {
                return this.m_description;
            }
        }

        // Units one purchase gives.
        public float quantity
        {
            get
            {
                return this.m_quantity;
            }
        }

        // Units owned.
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

        public virtual Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The value is written in the current culture's number format, and Deserialize reads
            // it back with float.Parse, which uses that same culture.
            dict.Add("Stock", this.stock.ToString());

            return dict;
        }

        public virtual bool Deserialize(Dictionary<string, string> keys)
        {
            // A null dictionary returns false and leaves stock unchanged. A dictionary without
            // "Stock" still returns true, also with stock unchanged.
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
