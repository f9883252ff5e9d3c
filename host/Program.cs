// The start: plays Unity's part for AlbeTix. Builds the scenes and prefabs (HostScenes), loads the loading scene,
// runs frames and reads the player's commands, one a line, from standard input or from the file named as argument.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = Environment.GetEnvironmentVariable("ALBETIX_DATA")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlbeTix");
		HostScenes.Start(dataPath);
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Console.Write(Commands.Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.GetBaseException().Message);
			}
		}
		Engine.Quit(); // the input ended: the app goes away
		return 0;
	}
}
