/*
 * Stores currency and product data as string entries in Unity's PlayerPrefs, one entry per field
 * of a caller-supplied string dictionary. Each entry key joins a type prefix, the item id and the
 * field name with a configurable separator, so Set and Get calls for the same id and field address
 * the same entry. The Get methods use the passed dictionary's keys to pick which fields to load
 * and its values as fallbacks. Save makes PlayerPrefs write pending changes to disk.
 */
namespace AlbeTix.Store
{
    using System.Collections.Generic;
    using UnityEngine;

    public class StoragePlayerPrefs : MonoBehaviour
    {
        [SerializeField]
        private string m_productPrefix = "prd";
        [SerializeField]
        private string m_currencyPrefix = "crry";
        /// <summary>
        /// Inserted between prefix, id and field name. With "_" as the separator, the currency
        /// field "amount" of id "gold" becomes "crry_gold_amount".
        /// </summary>
        [SerializeField]
        private string m_separator = string.Empty;

        /// <summary>
        /// Writes only fields whose key and value are both non-empty. Skipped fields keep any value
        /// stored earlier, so passing an empty string cannot clear a field.
        /// </summary>
        public virtual void SetCurrency(string id, Dictionary<string, string> serialization)
        {
            foreach (KeyValuePair<string, string> keyValuePair in serialization)
            {
                if (keyValuePair.Key != string.Empty && keyValuePair.Value != string.Empty)
                {
                    PlayerPrefs.SetString(this.BuildCurrencyKey(id, keyValuePair.Key), keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Builds the result only from fields that already have an entry. A stored non-empty string
        /// wins, a stored empty string falls back to the value passed in, and fields with no entry
        /// are left out. Keys come from a dictionary, so Add never meets a duplicate.
        /// </summary>
        public virtual Dictionary<string, string> GetCurrency(string id, Dictionary<string, string> serialization)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> keyValuePair in serialization)
            {
                if (keyValuePair.Key != string.Empty)
                {
                    var key = this.BuildCurrencyKey(id, keyValuePair.Key);
                    if (PlayerPrefs.HasKey(key))
                    {
                        var str = PlayerPrefs.GetString(key, string.Empty);
                        if (str != string.Empty)
                        {
                            dictionary.Add(keyValuePair.Key, str);
                        } else
                        {
                            dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                }
            }
            // Callers get null rather than an empty dictionary when nothing is found, including
            // when serialization is empty.
            return dictionary.Count > 0 ? dictionary : null;
        }

        /// <summary>
        /// Follows the same skip rules as SetCurrency, under the product prefix.
        /// </summary>
        public virtual void SetProduct(string id, Dictionary<string, string> serialization)
        {
            foreach (KeyValuePair<string, string> keyValuePair in serialization)
            {
                if (keyValuePair.Key != string.Empty && keyValuePair.Value != string.Empty)
                {
                    PlayerPrefs.SetString(this.BuildProductKey(id, keyValuePair.Key), keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Mirrors GetCurrency for product keys, including the null result when no entry exists.
        /// </summary>
        public virtual Dictionary<string, string> GetProduct(string id, Dictionary<string, string> serialization)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> keyValuePair in serialization)
            {
                if (keyValuePair.Key != string.Empty)
                {
                    var key = this.BuildProductKey(id, keyValuePair.Key);
                    if (PlayerPrefs.HasKey(key))
                    {
                        var str = PlayerPrefs.GetString(key, string.Empty);
                        if (str != string.Empty)
                        {
                            dictionary.Add(keyValuePair.Key, str);
                        }
                        else
                        {
                            dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                }
            }
            return dictionary.Count > 0 ? dictionary : null;
        }

        public virtual bool Read()
        {
            return true;
        }

        public virtual bool Save()
        {
            // Forces pending PlayerPrefs writes to disk; the Set methods alone do not do this.
            PlayerPrefs.Save();
            return true;
        }

        /// <summary>
        /// Returns the full key for every non-empty field name, in the dictionary's enumeration
        /// order. Values are ignored.
        /// </summary>
        public string[] BuildCurrencyKey(string id, Dictionary<string, string> serialization)
        {
            var stringList = new List<string>();
            foreach (KeyValuePair<string, string> keyValuePair in serialization)
            {
                if (keyValuePair.Key != string.Empty)
                {
                    stringList.Add(this.BuildCurrencyKey(id, keyValuePair.Key));
                }
            }
            return stringList.ToArray();
        }

        public string BuildCurrencyKey(string id)
        {
            return this.m_currencyPrefix + this.m_separator + id;
        }

        /// <summary>
        /// Adds one more separator and the field name to the id-level key. This is the form the Set
        /// and Get methods use.
        /// </summary>
        public string BuildCurrencyKey(string id, string subK)
        {
            return this.BuildCurrencyKey(id) + this.m_separator + subK;
        }

        /// <summary>
        /// Product counterpart of the currency array overload, with the same empty-key filtering.
        /// </summary>
        public string[] BuildProductKey(string id, Dictionary<string, string> serialization)
        {
            var stringList = new List<string>();
            foreach (KeyValuePair<string, string> keyValuePair in serialization)
            {
                if (keyValuePair.Key != string.Empty)
                {
                    stringList.Add(this.BuildProductKey(id, keyValuePair.Key));
                }
            }
            return stringList.ToArray();
        }

        public string BuildProductKey(string id, string subK)
        {
            return this.BuildProductKey(id) + this.m_separator + subK;
        }

        public string BuildProductKey(string id)
        {
            return this.m_productPrefix + this.m_separator + id;
        }
    }
}
