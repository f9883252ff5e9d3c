/*
 * Stores experiment icons as PNG files under the persistent data path, one file per icon URL,
 * named by Crypt of that URL. The download coroutine checks IconTextureExists and writes with
 * SaveExperimentIconTexturesPNG; availability checks load files back with
 * ReadExperimentIconTextures; cleanup deletes every file in the directory except the paths
 * computed for the experiments it keeps.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace MeldaNex
{

	public class ExperimentIconFileCache 
	{
		public ExperimentIconFileCache()
		{
		}

		public Dictionary<string, Texture2D> ReadExperimentIconTextures(Experiment experiment)
		{
			Dictionary<string, Texture2D> dicIconTextures = new Dictionary<string, Texture2D>();

			foreach(KeyValuePair<string, string> iconUrl in experiment.iconUrls)
			{	
				// Each key maps to the same URL-derived path used when saving; icons with no
				// readable file are left out, so the result may hold fewer entries than iconUrls.
				string path      	= GetIconPath(Crypt(iconUrl.Value));
				Texture2D texture 	= ReadIconTexture(path);

				if(texture != null)
				{
					dicIconTextures.Add(iconUrl.Key, texture);
				}
			}

			return dicIconTextures;
		}

		public Experiment SetTexturesToExperiment(Dictionary<string, Texture2D> textures, Experiment experiment)
		{
			foreach(KeyValuePair<string, Texture2D> icon in textures)
			{
				// Indexer assignment overwrites an existing texture for the key instead of
				// throwing.
				experiment.iconTextures[icon.Key] = icon.Value;
			}

			return experiment;
		}

		private string GetIconPath(string iconKey)
		{
			return string.Format("{0}{1}", GetIconDirectoryRoot(), iconKey);
		}

		private string GetIconDirectoryRoot()
		{
			return string.Format("{0}/icon_poll/cache/icon/", Application.persistentDataPath);
		}

    		public bool IconTextureExists(string iconUrl)
		{
			return File.Exists(GetIconPath(Crypt(iconUrl)));
		}

		public bool IconTextureExists(Experiment experiment, string iconKey)
		{
			bool result = false;

			int index = experiment.GetIconIndex(iconKey);
			if(index != -1)
			{
				// Relies on GetIconIndex giving the key's position in the enumeration order of
				// iconUrls.Values.
				List<string> listIconUrls = new List<string>(experiment.iconUrls.Values);
				result = IconTextureExists(listIconUrls[index]);
			}

			return result;
		}

		public void SaveExperimentIconTexturesPNG(Experiment experiment)
		{
			List<string> listIconUrls = new List<string>(experiment.iconUrls.Values);

      			foreach (KeyValuePair<string, Texture2D> icon in experiment.iconTextures)
      			{
				// The URL is found by position in iconUrls.Values, so the saved name matches what
				// ReadExperimentIconTextures and IconTextureExists compute from the URL.
				string path = GetIconPath(Crypt(listIconUrls[experiment.GetIconIndex(icon.Key)]));
          			SaveIconTexturePNG(path, icon.Value);
      			}
		}

		public void SaveIconTexturePNG(string path, Texture2D texture)
		{
			byte[] data = texture.EncodeToPNG();
			SaveIconTexture(path, data);
		}

    		private void SaveIconTexture(string path, byte[] data)
    		{
			string saveFolder = Path.GetDirectoryName(path);
			if(!Directory.Exists(saveFolder))
			{
				Directory.CreateDirectory(saveFolder);

			}

      			// FileMode.Create overwrites an existing file.
      			var stream = new FileStream(path, FileMode.Create);
      			stream.Write(data, 0, data.Length);
      			stream.Flush();
      			stream.Close();
    		}

		public Texture2D ReadIconTexture(string path)
		{
			Texture2D tex = null;

			if(File.Exists(path))
			{
				var bytes = File.ReadAllBytes(path);
				// The 1x1 size is a placeholder; LoadImage resizes the texture to the image, and
				// on failure the texture is destroyed and null returned.
				tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);

				if(!tex.LoadImage(bytes))
				{
					Object.Destroy(tex);
					tex = null;
				}
			}

			return tex;
		}

		public void DeleteAllOldIconTextures(Experiment[] experiments)
		{
			List<string> filePathExceptions = new List<string>();
			foreach(Experiment experiment in experiments)
			{
				// Experiments that are not old keep their files; everything else in the directory
				// is deleted.
				if(!experiment.IsOld())
				{
					filePathExceptions.AddRange(new List<string>(experiment.iconUrls.Values).ConvertAll(s => GetIconPath(Crypt(s))));
				}
			}

			DeleteAllIconTextures(filePathExceptions.ToArray());
		}

		public void DeleteAllOutdatedIconTextures(Experiment[] experiments)
		{
			List<string> filePathExceptions = new List<string>();
			foreach(Experiment experiment in experiments)
			{
				if(experiment.InDateRange())
				{
					filePathExceptions.AddRange(new List<string>(experiment.iconUrls.Values).ConvertAll(s => GetIconPath(Crypt(s))));
				}
			}

			DeleteAllIconTextures(filePathExceptions.ToArray());
		}

		public void DeleteAllIconTextures()
		{
			DeleteAllIconTextures(new string[]{});
		}

		public void DeleteAllIconTextures(Experiment[] experimentExceptions)
		{
			List<string> filePathExceptions = new List<string>();
			foreach(Experiment experiment in experimentExceptions)
			{
				filePathExceptions.AddRange(new List<string>(experiment.iconUrls.Values).ConvertAll(s => GetIconPath(Crypt(s))));
			}
			DeleteAllIconTextures(filePathExceptions.ToArray());
		}

		public void DeleteAllIconTextures(string[] filePathExceptions)
		{
			List<string> exceptions = new List<string>(filePathExceptions);
			// The root ends with a slash, so GetDirectoryName returns the directory itself; a
			// missing directory gives an empty file list.
			string strIconDirectoryRoot = Path.GetDirectoryName(GetIconDirectoryRoot());
      			List<string> fileAddress = new List<string>(Directory.Exists(strIconDirectoryRoot) ? Directory.GetFiles(strIconDirectoryRoot) : new string[]{});
      			fileAddress.ForEach(delegate(string file) {
        			// Backslashes become slashes so Windows-style paths match the exception paths
        			// built by GetIconPath.
        			if(!exceptions.Contains(file.Replace(@"\", "/")))
        			{
          				File.Delete(file);
        			}
      			});
    		}

		private string Crypt(string text)
		{
			// Base64 can contain '/', which would act as a path separator, so it is replaced by
			// '_' to keep one flat file name per URL.
			return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text)).Replace('/', '_');
		}

		private string Derypt(string text)
		{
			return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(text.Replace('_', '/')));
		}
	}
}
