/*
 * Switches background music by fading the AudioSource out, swapping in a queued clip, then fading
 * back in. Callers set _nextClip and raise _fadeOut, and Update lowers the volume until it is
 * silent. It then plays the next clip and ramps up again only if sound is enabled in
 * Configuration. The _inGame and _inMenu flags stop repeated requests for the mode already playing
 * from restarting the fade. One bonus path runs the same fade in a coroutine on unscaled time.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{
	[SerializeField]
	AudioClip MenuMusic;
	[SerializeField]
	AudioClip[] IngameMusic;

	/// <summary>
	/// Bonus tracks share the IngameMusic array with normal play, at slots 1 and 2 beside slot 0,
	/// so the array needs at least three clips.
	/// </summary>
	int chinaBonusMusicIndex = 1;
	int downtownBonusMusicIndex = 2;

	int indiceIngameMusic;

	bool _inGame;
	bool _inMenu;
	bool _fadeOut;
	bool _fadeIn;
	AudioClip _nextClip;


	void Start(){
        indiceIngameMusic = 0;

		if(!Configuration.Instance.getSound())
			GetComponent<AudioSource>().volume = 0;
		else
			GetComponent<AudioSource>().volume = 1;
	}

	void Update()
	{
		if(_fadeOut)
		{
			// The volume falls at 1 per second, so a fade from full takes about one second; at 60
			// fps it drops roughly 0.0167 each frame.
			GetComponent<AudioSource>().volume -= 1 * Time.deltaTime;
			if(GetComponent<AudioSource>().volume <= 0)
			{
				GetComponent<AudioSource>().volume = 0;
				_fadeOut = false;
				// With sound off the new clip still starts playing, but the volume stays at 0.
				if(Configuration.Instance.getSound())
					_fadeIn = true;
                GetComponent<AudioSource>().clip = _nextClip;
				GetComponent<AudioSource>().Play();
			}
		}
		else if(_fadeIn)
		{
			GetComponent<AudioSource>().volume += 1 * Time.deltaTime;
			if(GetComponent<AudioSource>().volume >= 1)
			{
				GetComponent<AudioSource>().volume = 1;
				_fadeIn = false;
			}
		}
	}

	public void setFadeInInGameMusic()
	{
		_fadeIn = true;
		GetComponent<AudioSource>().volume = 0;
	}

	public void setInGameMusic()
	{
		if(!_inGame)
		{
			_inGame = true;
			_inMenu = false;

			_fadeOut = true;
            _nextClip = IngameMusic [indiceIngameMusic];
		}
	}

	public void setMenuMusic()
	{
		if(!_inMenu)
		{
			_inMenu = true;
			_inGame = false;

			_fadeOut = true;		
			_nextClip = MenuMusic;
		}
	}

	public void playBonusStageMusic(eTypeBonusStage bonusType)
	{
		int indexBonus = (bonusType == eTypeBonusStage.bonusChina? chinaBonusMusicIndex:downtownBonusMusicIndex);
        
		// While the tutoBonusC pref is 0, the fade runs on unscaled time and so still moves when
		// Time.timeScale is 0; otherwise the regular Update fade handles it.
		if(PlayerPrefs.GetInt("tutoBonusC") == 0)
			StartCoroutine(fadeOutMusicRealTime(IngameMusic[indexBonus]));
		else
		{
			_fadeOut = true;		
			_nextClip = IngameMusic[indexBonus];
		}
	}

	public void playInGameMusic()
	{
		_fadeOut = true;		
        _nextClip = IngameMusic[indiceIngameMusic];
	}

	public void setEnabled(bool pValue)
	{
		if(pValue)
			GetComponent<AudioSource>().volume = 1;
		else
			GetComponent<AudioSource>().volume = 0;
	}
    /// <summary>
    /// Fades to silence, switches the clip, then fades back to full if sound is on, yielding one
    /// frame per step; the clamp to exactly 0 is what ends the first loop.
    /// </summary>
    IEnumerator fadeOutMusicRealTime (AudioClip nextAudio)
	{
        do
        {
            GetComponent<AudioSource>().volume -= 1 * Time.unscaledDeltaTime;
            if (GetComponent<AudioSource>().volume <= 0)
            {
                GetComponent<AudioSource>().volume = 0;
                GetComponent<AudioSource>().clip = nextAudio;
                GetComponent<AudioSource>().Play();
            }
            yield return null;
        } while (GetComponent<AudioSource>().volume != 0);

		if (Configuration.Instance.getSound ()) 
		{

			// This loop ends because the clamp below sets the volume to exactly 1.
			while (GetComponent<AudioSource>().volume != 1)
			{
				GetComponent<AudioSource>().volume += 1 * Time.unscaledDeltaTime;
				if (GetComponent<AudioSource>().volume >= 1)
				{
					GetComponent<AudioSource>().volume = 1;
				}
				yield return null;
			}
			yield return 0;
		}
	}	
}
