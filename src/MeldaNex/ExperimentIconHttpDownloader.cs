/*
 * Downloads icon textures over HTTP in a Unity coroutine, one URL at a time. The other overloads
 * build a key-to-URL dictionary, either for all icons or for chosen keys, and delegate to the
 * dictionary overload, which reports each icon and then the full set of successful textures.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace MeldaNex
{
	public class ExperimentIconHttpDownloader
	{
		public ExperimentIconHttpDownloader()
		{
		}
		
		/// <summary>
		/// Not itself an iterator: the key filtering runs at call time and the returned enumerator
		/// is the dictionary overload's. Keys for which GetIconIndex returns -1 are skipped.
		/// </summary>
		public IEnumerator DownloadIconRoutine(Experiment experiment, List<string> iconKeys, System.Action<string, Texture2D> iconDownloadedCallback, System.Action<Dictionary<string, Texture2D>> finishDownloadCallback)
		{
			Dictionary<string, string> iconKeyUrl 	= new Dictionary<string, string>();
			List<string> iconUrls 					= new List<string>(experiment.iconUrls.Values);

			foreach(string iconKey in iconKeys)
			{
				int index = experiment.GetIconIndex(iconKey);
				if(index != -1)
				{
					iconKeyUrl[iconKey] = iconUrls[experiment.GetIconIndex(iconKey)];
				}
			}
			return DownloadIconRoutine(iconKeyUrl, iconDownloadedCallback, finishDownloadCallback);
		}

		public IEnumerator DownloadIconRoutine(Dictionary<string, string> iconKeyUrl, System.Action<string, Texture2D> iconDownloadedCallback, System.Action<Dictionary<string, Texture2D>> finishDownloadCallback)
		{
			Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
			foreach(KeyValuePair<string, string> icon in iconKeyUrl)
			{
        			WWW www = new WWW(icon.Value);
        			// Yielding the WWW suspends the coroutine until the request completes.
        			yield return www;

        			Texture2D texture = null;
        			// Failed downloads are logged and left out of the result, but the per-icon
        			// callback still runs with a null texture.
        			if(string.IsNullOrEmpty(www.error))
        			{
          				texture = www.texture;
          				textures[icon.Key] = texture;
        			}	
         			else
         			{
					Debug.LogError(string.Format("MeldaNex.ExperimentIconHttpDownloader.DownloadIconRoutine.Error: {0}", www.error));
        			}
        			www.Dispose();

        			if(iconDownloadedCallback != null)
        			{
					iconDownloadedCallback.Invoke(icon.Key, texture);
        			}
			}

			if(finishDownloadCallback != null)
			{
				finishDownloadCallback.Invoke(textures);
			}
		}

		public IEnumerator DownloadIconRoutine(Experiment experiment, System.Action<string, Texture2D> iconDownloadedCallback, System.Action<Dictionary<string, Texture2D>> finishDownloadCallback)
		{
			// Copies iconUrls so the download loop enumerates its own dictionary.
			return DownloadIconRoutine(new Dictionary<string, string>(experiment.iconUrls), iconDownloadedCallback, finishDownloadCallback);
		}

		public Experiment SetTexturesToExperiment(Dictionary<string, Texture2D> textures, Experiment experiment)
		{
			foreach(KeyValuePair<string, Texture2D> icon in textures)
			{
				experiment.iconTextures[icon.Key] = icon.Value;
			}

			return experiment;
		}
	}
}
