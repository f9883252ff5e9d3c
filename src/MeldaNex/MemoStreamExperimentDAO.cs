/*
 * Keeps experiment data in an in-memory byte buffer: Save writes the string with BinaryWriter's
 * length-prefixed encoding, and RetrieveExperimentRawData reads it back. Both run their callbacks
 * synchronously, and retrieving before any Save yields an empty string.
 */
using System.IO;

namespace MeldaNex
{
	public class MemoStreamExperimentDAO : IExperimentDataAccess
	{
		private byte[] m_buffer;

		public MemoStreamExperimentDAO()
		{
		}

		public void RetrieveExperimentRawData(System.Action<string> callback)
		{
			string data = string.Empty;
			if(m_buffer != null)
			{
				MemoryStream stream = new MemoryStream(m_buffer);
				BinaryReader reader = new BinaryReader(stream);
				data = reader.ReadString();

				reader.Close();
			}

			if(callback != null)
			{
				callback.Invoke(data);
			}
		}

		public void Save(string data, System.Action<bool> callback)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
			writer.Flush();
			writer.Close();

			m_buffer = stream.ToArray();

			if(callback != null)
			{
				callback.Invoke(true);
			}
		}
	}
}
