/*
 * Turns a list of strings into brace-wrapped, comma-joined text and back, e.g. ["a","b"] becomes
 * "{a},{b}".
 */
using System.Collections.Generic;

namespace MeldaNex
{
	public class ExperimentBatchSerializer : IExperimentSerializer
	{
		List<string> m_batch;

		public List<string> batch
		{
			get { return m_batch; }
		}

		public ExperimentBatchSerializer() : this(new string[]{ }) { }

		public ExperimentBatchSerializer(string[] batch)
		{
			m_batch = new List<string>(batch);
		}

		public string Serialize()
		{
			List<string> list = new List<string>();
			foreach (string str in m_batch)
			{
				list.Add("{" + str + "}");
			}
			return string.Join(",", list.ToArray());
		}

		public void Deserialize(string data)
		{
			m_batch = new List<string>();

			// Splitting on "},{" leaves a leading brace on the first piece and a trailing one on
			// the last, e.g. "{a},{b}" gives "{a" and "b}", stripped below to a and b; an empty
			// string yields an empty batch.
			string[] ids = data.Split(new string[] { "},{" }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string id in ids)
			{
				string tmp = id;
				int index = tmp.IndexOf('{');
				if (index == 0)
				{
					tmp = tmp.Remove(index, 1);
				}
				index = tmp.LastIndexOf('}');
				if (index != -1 && index == tmp.Length - 1)
				{
					tmp = tmp.Remove(index, 1);
				}
				m_batch.Add(tmp);
			}
		}

		public int GetBatchSize(string data)
		{
			// Counts entries with the same split as Deserialize, without building them.
			return data.Split(new string[] { "},{" }, System.StringSplitOptions.RemoveEmptyEntries).Length;
		}
	}
}
