/*
 * Converts strings to and from byte arrays at one byte per char, and builds and parses a flat text
 * of quoted key-value pairs. Serialize writes an "id" pair and one reward pair joined by a comma.
 * DesSerializeFromString reads that text back by splitting on quote-comma-quote, then on
 * quote-colon-quote, and stripping the quotes that remain.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MilestoneSerializer
{
	//Deserialization de un array de bytes que se obtiene con la lectura del archivo.
	public static string DeserializeFromByteArray (byte[] bytes) 
	{
		string result = string.Empty;
		foreach (byte b in bytes) 
		{
			result += (char)b;
		}
		return result;	
	}
	public static byte[] SerializeToByteArray(string s) 
	{
		int size = s.Length;	
		byte[] bytes = new byte[size];
		for (int i = 0; i < s.Length; i++) 
		{
			// The cast keeps only the low 8 bits, so chars above 255 come back changed.
			bytes[i] = (byte)s[i];
		}
		return  bytes;
	}	
	public static Dictionary<string,string> DesSerializeFromString(string data) 
	{
		Dictionary<string,string> resultado = new Dictionary<string, string>();
		string[] components = data.Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string c in components) 
		{		
			string[] kva = c.Split (new string[]{"\":\""}, System.StringSplitOptions.None );
			// Pieces without exactly one separator are skipped, and a repeated key makes Add
			// throw.
			if(kva.Length==2) 
			{	
				for(int i = 0; i< kva.Length; i++)
				{
					kva[i] = kva[i].Replace("\"",string.Empty);
				}
				resultado.Add(kva[0],kva[1]);
			}
		}
		return resultado;
	}
	static string Serialize(string key, string value) 
	{
		return string.Format("\"{0}\":\"{1}\"",key,value);
	}
	/// <summary>
	/// Inversa al DesSerialize.
	/// </summary>
	/// <returns>El JSON.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="reward">Reward.</param>
	/// <param name="count">Count.</param>
	public static string Serialize(string id, string reward, string count) 
	{
		List<string> lByteItem = new List<string>();
		lByteItem.Add(Serialize("id",id));
		lByteItem.Add(Serialize(reward,count));
		return string.Join(",",lByteItem.ToArray());
	}
}
