/*
 * Downloads, caches on disk and hands out icon experiments. Start stores the "iconpoll" raw string
 * in an in-memory DAO, reads it back into m_listExperiments, then runs a coroutine that downloads
 * icons missing from the file cache and afterwards deletes cached icons of old experiments.
 * ExperimentsAvailable and GetExperimentRandom filter that list, using PlayerPrefs to remember
 * shown ids and the earliest time the next experiment may appear.
 */
using MeldaNex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class IconPollManager : MonoBehaviour
{
	private IExperimentDataAccess m_experimentDataAccess;

	private List<Experiment> m_listExperiments;

	private Coroutine m_downloadedTexture;

	/// <summary>
	/// Fallback value, in minutes, for the "iconExperimentTimeInterval" lookup of the gap between
	/// two shown experiments; 1440 minutes is 24 hours.
	/// </summary>
	private int m_timeDiffShowNextExperiment = 1440;

	void Start()
	{
		m_experimentDataAccess = new MemoStreamExperimentDAO();
		string rawData = IxviRo.GetInstance().GetStringProperty("iconpoll", string.Empty);

		// MemoStreamExperimentDAO runs both Save's and Retrieve's callbacks synchronously, so
		// m_listExperiments is assigned before the coroutine below starts iterating it.
		m_experimentDataAccess.Save(rawData, delegate(bool success)
		{
			LoadRawExperimentBatch(m_experimentDataAccess, delegate(List<Experiment> experiments) {
				if(experiments != null)
				{
					m_listExperiments = experiments;
				}
				else
				{
					m_listExperiments =  new List<Experiment>();
				}
			});
		});
		

		StartCoroutine(GenerateIconTextureCache(m_listExperiments, DeleteIconsCallBack));
	}
	
	private void DeleteIconsCallBack()
	{
		ExperimentIconFileCache icf = new ExperimentIconFileCache();
		// Keeps the files of every experiment that is not old and deletes all other files in the
		// icon cache directory.
		icf.DeleteAllOldIconTextures(m_listExperiments.ToArray());
	}

	private void LoadRawExperimentBatch(IExperimentDataAccess dao, System.Action<List<Experiment>> callback)
	{
		dao.RetrieveExperimentRawData (delegate(string batchraw) {
			List<Experiment> experiments = new List<Experiment>();
			ExperimentBatchSerializer deserializer = new ExperimentBatchSerializer();
			deserializer.Deserialize(batchraw);
			foreach(string strExperiment in deserializer.batch)
			{
				Experiment experiment	= new Experiment();
				KVOExperimentSerializer serializer = new KVOExperimentSerializer(experiment);
				serializer.Deserialize(strExperiment);
				experiments.Add(experiment);
			}
			if(callback != null)
			{
				callback.Invoke(experiments);
			}
		});
	}

	private IEnumerator GenerateIconTextureCache(List<Experiment> experiments, System.Action callback)
	{
		foreach(Experiment experiment in experiments)
		{
			ExperimentIconFileCache icf = new ExperimentIconFileCache();
			ExperimentIconHttpDownloader ihd = new ExperimentIconHttpDownloader();

			//verificar si el icono ya exite o si es que toda via es necesario descargarlo
			Dictionary<string, string> downloadIcons = new Dictionary<string, string>();
			foreach(KeyValuePair<string, string> iconUrl in experiment.iconUrls)
			{
				// The cache file name is derived from the URL, so only URLs with no file on disk
				// are queued for download.
				if(!icf.IconTextureExists(iconUrl.Value))
				{
					downloadIcons.Add(iconUrl.Key, iconUrl.Value);
				}
			}

			// Yielding the nested coroutine waits for this experiment's downloads to finish before
			// the next experiment starts; the finish callback copies the textures onto the
			// experiment and writes its textures to disk as PNG.
			yield return StartCoroutine(ihd.DownloadIconRoutine(downloadIcons, null, delegate(Dictionary<string, Texture2D> textures) {
				ihd.SetTexturesToExperiment(textures, experiment);
				icf.SaveExperimentIconTexturesPNG(experiment);
			}));
		}

		if(callback != null)
		{
			callback.Invoke();
		}
	}

	public Experiment GetExperimentRandom()
	{
		List<Experiment> experiments = GetExperimentsAvailable();
		if(experiments.Count > 0)
		{
			while(experiments.Count > 0)
			{
				Experiment experiment = experiments[UnityEngine.Random.Range(0, experiments.Count)];
				if(experiment != null)
				{
					// Marks the experiment as shown and stores Now plus the interval, as ticks,
					// for CheckShowExperimentTime to compare against; with the default 1440, an
					// experiment shown at 10:00 blocks the next one until 10:00 the following day.
					SetShowExperiment(experiment.experimentId);
					DateTime nextTimeToShow = DateTime.Now;
					nextTimeToShow = nextTimeToShow.AddMinutes(IxviRo.GetInstance().GetIntProperty("iconExperimentTimeInterval", m_timeDiffShowNextExperiment));
					PlayerPrefs.SetString("nextTimeShowExperiment", nextTimeToShow.Ticks.ToString());
					return experiment;
				}
				else
				{
					m_listExperiments.Remove(experiment);
				}
			}
		}
		return null;
	}

	public List<Experiment> GetExperimentsAvailable()
	{
		List<Experiment> listResult = new List<Experiment>();
		for(int i = 0; i < m_listExperiments.Count; i++)
		{
			Experiment experiment = m_listExperiments[i];
			
			//cargamos los textures del cache
			ExperimentIconFileCache icf = new ExperimentIconFileCache();
			Dictionary<string, Texture2D> dicTextures = icf.ReadExperimentIconTextures(experiment);
			icf.SetTexturesToExperiment(dicTextures, experiment);


			// An experiment counts only if it is in date range, not yet shown, and has a texture
			// for every icon URL; with three URLs and two cached files it is left out.
			if(experiment.InDateRange() && 
			CheckShowExperiment(experiment.experimentId) && 
			experiment.iconTextures.Count == experiment.iconUrls.Count)
			{
				listResult.Add(experiment);
			}
		}
		return listResult;
	}

	public bool ExperimentsAvailable()
	{		
		if(!CheckShowExperimentTime())
			return false; 

		return GetExperimentsAvailable().Count > 0? true : false;
	}

	private bool CheckShowExperimentTime()
	{

		// Fewer than two sessions always blocks; a missing key yields the "-1" sentinel, meaning
		// no experiment has been shown yet.
		if (Configuration.GetQuantitySession() < 2) return false;

		long lastTime = long.Parse(PlayerPrefs.GetString("nextTimeShowExperiment", "-1"));

		if (lastTime == -1)
			return true;
	
		DateTime nextTimeToShow = new System.DateTime(lastTime);
	
		if (System.DateTime.Now > nextTimeToShow)
			return true;

		return false;
	}

	private bool CheckShowExperiment(string idExperiment)
	{
		string[] strayExperimentShown = PlayerPrefs.GetString("experimentsShown", string.Empty).Split(';');
		ArrayList arrayExperimentShown = new ArrayList(strayExperimentShown);
		return arrayExperimentShown.Contains(idExperiment)? false : true;
	}

	private void SetShowExperiment(string idExperiment)
	{
		string[] strayExperimentShown = PlayerPrefs.GetString("experimentsShown", string.Empty).Split(';');
		ArrayList arrayExperimentShown  = new ArrayList(strayExperimentShown);
		arrayExperimentShown.Add(idExperiment);

		string strConcat = string.Empty;
		for(int i = 0; i < arrayExperimentShown.Count; i++)
		{	
			// Splitting an empty preference yields one empty entry, which is skipped here: "" plus
			// "e1" saves "e1", then adding "e2" saves "e1;e2".
			if(!arrayExperimentShown[i].Equals(string.Empty))
			{
				strConcat += arrayExperimentShown[i] + (i == arrayExperimentShown.Count - 1 ? string.Empty : ";");
			}
		}

		PlayerPrefs.SetString("experimentsShown", strConcat);
	}
}
