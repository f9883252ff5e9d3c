/*
 * Converts one Experiment to and from a flat text of quoted key-value pairs joined by commas, such
 * as "expid":"a1","iconurlA":"u". Serialize writes the id, dates, sort type and one "iconurl"+key
 * entry per icon; Deserialize fills the wrapped experiment from whichever keys are present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MeldaNex
{
	public class KVOExperimentSerializer : IExperimentSerializer
	{
		private Experiment m_experiment;

		public KVOExperimentSerializer(Experiment experiment)
		{
			m_experiment = experiment;
		}
		
		public Experiment experiment
        {
            get
            {
                return m_experiment;
            }
            set
            {
                m_experiment = value;
            }
        }

		public string Serialize()
		{
			Experiment exp = m_experiment;
			List<string> expSerialize = new List<string>();
			expSerialize.Add(Serialize("expid", exp.experimentId));
			// Dates use the invariant "dd/MM/yyyy HH:mm" pattern that Deserialize parses back.
			expSerialize.Add(Serialize("startdate", exp.startDate.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture)));
			expSerialize.Add(Serialize("enddate", exp.endDate.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture)));
			expSerialize.Add(Serialize("iconsort", ((int)exp.iconSortType).ToString()));

			foreach(KeyValuePair<string, string> iconUrl in exp.iconUrls)
			{
				expSerialize.Add(Serialize("iconurl" + iconUrl.Key, iconUrl.Value));
			}

			return string.Join(",", expSerialize.ToArray());
		}

		public void Deserialize(string data)
		{
			Experiment exp = m_experiment;
			Dictionary<string, string> kvp = Desraw(data);

			if(kvp.ContainsKey("expid"))
			{
				exp.experimentId 			= kvp["expid"];
			}
			if(kvp.ContainsKey("startdate"))
			{
				exp.startDate			= DateTime.ParseExact(kvp["startdate"], "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
			}
			if(kvp.ContainsKey("enddate"))
			{
				exp.endDate				= DateTime.ParseExact(kvp["enddate"], "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
			}
			if(kvp.ContainsKey("iconsort"))
			{
				exp.iconSortType		= (Experiment.IconSorting)int.Parse(kvp["iconsort"]);
			}

			foreach(KeyValuePair<string, string> kv in kvp)
			{
				// The "iconurl" prefix, 7 characters, is removed to recover the icon key:
				// "iconurlA" becomes "A".
				int index = kv.Key.IndexOf("iconurl");

				if(index != -1)
				{
					string strAux = kv.Key.Remove(index, 7);

					exp.iconUrls[strAux] = kv.Value;
				}
			}
		}

		private Dictionary<string, string> Desraw(string data)
		{
			Dictionary<string, string> kvp = new Dictionary<string, string>();

			// Splitting on "," and then on ":" leaves stray quotes only at the ends, which the
			// loop strips: "expid":"a1 becomes expid and a1. Pieces that do not split into exactly
			// two are ignored; a repeated key throws from Add.
			string[] splittedData = data.Split(new string[]{"\",\""}, StringSplitOptions.RemoveEmptyEntries);
			foreach(string split in splittedData)
			{
				string[] aux = split.Split(new string[]{"\":\""}, StringSplitOptions.None);
				if(aux.Length == 2)
				{
					for(int i=0;i<aux.Length;i++)
					{
						aux[i] = aux[i].Replace("\"", string.Empty);
					}
					kvp.Add(aux[0], aux[1]);
				}
			}

			return kvp;
		}

		private string Serialize(string key, string value)
		{
			return string.Format("\"{0}\":\"{1}\"", key, value);
		}
	}
}
