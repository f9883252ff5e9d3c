/*
 * Plays sound effects on four AudioSources, one each for coins, collectables, character and guard.
 * Clips come from serializable nested groups filled in the inspector, and each public play method
 * fires one fixed clip on one fixed source. Start applies the Configuration sound setting by
 * muting or unmuting all four sources together. A timer in Update measures the time since the last
 * coin sound.
 */
using UnityEngine;
using GooglePlayGames;

public class SoundManager : MonoBehaviour
{
	[SerializeField]
	AudioSource _collectablesSource;
	[SerializeField]
	AudioSource _coinsSource;
	[SerializeField]
	AudioSource _characterSource;
	[SerializeField]
	AudioSource _guardSource;

	[SerializeField]
	GuardSounds _guardSounds;

	[SerializeField]
	CollectablesSounds _collectablesSounds;

	[SerializeField]
	CharacterSounds _characterSounds;

	[SerializeField]
	public AudioClip _missionComplete;

	[SerializeField]
	public AudioClip _buySuccess;

	[SerializeField]
	BonusStageSounds _bonusStageSounds;

	/// <summary>
	/// The nested groups are plain serializable holders, so related clips show together under one
	/// foldout in the inspector.
	/// </summary>
	[System.Serializable]
	public class CharacterSounds
	{
		[SerializeField]
		public AudioClip _idle;
		[SerializeField]
		public AudioClip _jump;
		[SerializeField]
		public AudioClip _caida;
		[SerializeField]
		public AudioClip _paso;
		[SerializeField]
		public AudioClip _golpe;
		[SerializeField]
		public AudioClip _lose;
	}

	[System.Serializable]
	public class CollectablesSounds
	{
		[SerializeField]
		public AudioClip _coin;
		[SerializeField]
		public AudioClip _pogo;
		[SerializeField]
		public AudioClip _jetpack;
		[SerializeField]
		public AudioClip _board;
		[SerializeField]
		public AudioClip _shoes;
		[SerializeField]
		public AudioClip _scoremultiplier;
		[SerializeField]
		public AudioClip _magnet;
		[SerializeField]
		public AudioClip _surpriseBox;
	}
	[System.Serializable]
	public class GuardSounds
	{
		[SerializeField]
		public AudioClip _crashJaula;
		[SerializeField]
		public AudioClip _circo;
		[SerializeField]
		public AudioClip _golpePechoIntro;
		[SerializeField]
		public AudioClip _golpePechoAtrapa;
		[SerializeField]
		public AudioClip _alcanza;
	}

	[System.Serializable]
	public class BonusStageSounds
	{
		[SerializeField]
		public AudioClip _enterBonusStage;
		[SerializeField]
		public AudioClip _finishBonusStageComplete;
		[SerializeField]
		public AudioClip _finishBonusStageFailed;
		[Header("Collectable Bonus")]
		[SerializeField]
		public AudioClip _surpriseBoxBonusStage;
		/// <summary>
		/// This field is public, so Unity serializes it even without the attribute its siblings
		/// carry.
		/// </summary>
		public AudioClip _explosion;
	}

	/// <summary>
	/// Seconds since the last coin sound; Update stops adding once it reaches 1, so the value stays
	/// just above 1 at most.
	/// </summary>
	float _coinTimer;

	void Start(){
		_coinTimer = 0;
		setEnabled(Configuration.Instance.getSound());
	}

	void Update() 
	{
		if (_coinTimer < 1) 
		{
			_coinTimer += Time.deltaTime;
		}
	}

	public void PlayCharacterPaso()
	{
		_characterSource.PlayOneShot(_characterSounds._paso);
	}

	/// <summary>
	/// Footsteps with shoes reuse the pogo clip from the collectables group but play it on the
	/// character source.
	/// </summary>
	public void PlayCharacterPasoShoes()
	{
		_characterSource.PlayOneShot(_collectablesSounds._pogo);
	}

	public void PlayCharacterGolpe()
	{
		_characterSource.PlayOneShot(_characterSounds._golpe);
	}

	public void PlayLose()
	{
		_characterSource.PlayOneShot(_characterSounds._lose);
	}

	public void playCoin()
	{
		// Within 0.5 seconds of the previous coin the pitch is left as it is; after a longer gap
		// it is reset to 1 before the clip plays.
		if (_coinTimer < 0.5f) 
		{
		} 
		else 
		{
			_coinsSource.pitch = 1;
		}
		_coinsSource.PlayOneShot (_collectablesSounds._coin);
		_coinTimer = 0;
	}

	public void playPowerUp(ePowerUpType ptype)
	{
		switch(ptype)
		{
		case ePowerUpType.pogo:
			_collectablesSource.PlayOneShot(_collectablesSounds._pogo);
			break;
		case ePowerUpType.jetpack:
			// The jetpack case calls Play on the source's own assigned clip rather than
			// PlayOneShot, so stopPowerUp can end it.
			_collectablesSource.Play();
			break;
		case ePowerUpType.board:
			_collectablesSource.PlayOneShot(_collectablesSounds._board);
			break;
		case ePowerUpType.magnet:
			_collectablesSource.PlayOneShot(_collectablesSounds._magnet);
			break;
		case ePowerUpType.scoremultiplier:
			_collectablesSource.PlayOneShot(_collectablesSounds._scoremultiplier);
			break;
		case ePowerUpType.surprisebox:
			_collectablesSource.PlayOneShot(_collectablesSounds._surpriseBox);
		break;
		case ePowerUpType.shoes:
			_collectablesSource.PlayOneShot(_collectablesSounds._shoes);
			break;
		}
	}

	public void stopPowerUp()
	{
		_collectablesSource.Stop();
	}

	/// <summary>
	/// Mutes by volume instead of disabling the sources, so play calls still run; 1 or 0 is applied
	/// to all four sources at once.
	/// </summary>
	public void setEnabled(bool pValue)
	{
		if(pValue)
		{
			_coinsSource.volume = 1;
			_collectablesSource.volume = 1;
			_characterSource.volume = 1;
			_guardSource.volume = 1;
		}
		else
		{
			_coinsSource.volume = 0;
			_collectablesSource.volume = 0;
			_characterSource.volume = 0;
			_guardSource.volume = 0;
		}
	}

	public void PlayMissionComplete()
	{
		_characterSource.PlayOneShot(_missionComplete);
	}

	public void PlayBuySuccess()
	{
		_characterSource.PlayOneShot(_buySuccess);
	}

	public void PlayGolpePechoIntro()
	{
		_guardSource.PlayOneShot(_guardSounds._golpePechoIntro);
	}

	public void PlayGolpePechoAtrapa()
	{
		_guardSource.PlayOneShot(_guardSounds._golpePechoAtrapa);
	}

	public void PlayGorilaAlcanza()
	{
		// Skipped while the guard source reports isPlaying, so this sound does not overlap what
		// that source is already playing.
		if(!_guardSource.isPlaying)
			_guardSource.PlayOneShot(_guardSounds._alcanza);
	}
	public void PlayJaula()
	{
		_guardSource.PlayOneShot(_guardSounds._crashJaula);
	}
	public void PlayCirco()
	{
		_guardSource.PlayOneShot(_guardSounds._circo);
	}

	public void bonusCollectSurpriseBox()
	{
		_collectablesSource.PlayOneShot(_bonusStageSounds._surpriseBoxBonusStage);
	}

	public void bonusEnterBonus()
	{
		_collectablesSource.PlayOneShot(_bonusStageSounds._enterBonusStage);
	}
	public void bonusFinishBonusComplete()
	{
		_collectablesSource.PlayOneShot(_bonusStageSounds._finishBonusStageComplete);
	}
	public void bonusFinishBonusFailed()
	{
		_collectablesSource.PlayOneShot(_bonusStageSounds._finishBonusStageFailed);
	}
	public void bonusExplosion()
	{
		_collectablesSource.PlayOneShot(_bonusStageSounds._explosion);
	}

}
