/*
 * Holds the game's sound effects, each tied to an AudioSource in the scene and a base volume, and
 * plays them on request. Init loads three pop clips and binds every GameAudio slot; it has to run
 * before any play call, since every play path indexes m_Sounds directly. Each play sets the
 * source's volume to its stored base volume times SfxVolume. Play and PlayBasketPop also record
 * the source in CurrentSound, and Update and FxPlaying read that field: Update bends the ball
 * sound's pitch and FxPlaying reports which effect is playing.
 */
using UnityEngine;

public class AudioManager
{
	public enum GameAudio
	{
		NewHighScore,
		Reload,
		SignHit,
		Goal,
		OpenFloor,
		Switch,
		BringLevel,
		Paint,
		RemoveBackprint,
		CoinCollect,
		BallSound,
		Fireworks,
		BonusRound,
		GameOver,
		SpinSound,
		EndSpinSound,
		CoinsGoUp,
		CoinsStop,
		Checkpoint,
		EnterBasket,
		Click,
		AddLife,
		Purchase,
		BombLeft,
		ShuffleOn,
		ShuffleOff,
		ExtraOn,
		Drumroll
	}

	/// <summary>
	/// Pairs a scene source with its base volume, so the stored value stays fixed while
	/// Sound.volume is rewritten with Volume * SfxVolume on each play.
	/// </summary>
	public struct AudioFile
	{
		public AudioSource Sound;

		public float Volume;
	}

	private static AudioManager s_Instance;

	private AudioFile[] m_Sounds;

	public AudioSource CurrentSound;

	/// <summary>
	/// Integer multiplier applied to every base volume at play time: 0 mutes the effects and 1
	/// plays them at their stored volume.
	/// </summary>
	public int SfxVolume;

	/// <summary>
	/// Written only by FxPlaying's index scan, so it holds a GameAudio index from 0 to 4; the
	/// AddLife branch and a false result leave it unchanged.
	/// </summary>
	public int FxInPlay;

	/// <summary>
	/// Global scale that Init folds into every base volume.
	/// </summary>
	private float m_Amplifier;

	private AudioClip[] m_Pops;

	/// <summary>
	/// True while the ball sound started through Play is having its pitch tracked by Update; Play,
	/// PlayBasketPop and PlayClick clear it.
	/// </summary>
	private bool m_BallSoundPlaying;

	/// <summary>
	/// Pitch that was passed to Play for the ball sound; Update adds the velocity term to it.
	/// </summary>
	private float m_BallStartPitch;

	/// <summary>
	/// Created on first access, but the constructor fills no sounds, so Init still has to be called
	/// before any play method.
	/// </summary>
	public static AudioManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new AudioManager();
			}
			return s_Instance;
		}
	}

	public void Init()
	{
		// Clips are loaded from Resources by index as POP_0 to POP_2, and PlayBasketPop picks
		// among them.
		m_Pops = new AudioClip[3];
		for (int i = 0; i < m_Pops.Length; i++)
		{
			m_Pops[i] = (AudioClip)Resources.Load("Sounds/POP_" + i);
		}
		// Slots are indexed by the GameAudio enum value. Every one of the 28 slots has to be
		// filled, or the scaling loop below dereferences a null Sound.
		m_Sounds = new AudioFile[28];
		m_Sounds[(int)GameAudio.Goal].Sound = GameObject.Find("/CONSTANTS/SOUNDS/GoalSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Goal].Volume = m_Sounds[(int)GameAudio.Goal].Sound.volume;
		m_Sounds[(int)GameAudio.AddLife].Sound = GameObject.Find("/CONSTANTS/SOUNDS/AddLife").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.AddLife].Volume = m_Sounds[(int)GameAudio.AddLife].Sound.volume;
		m_Sounds[(int)GameAudio.NewHighScore].Sound = GameObject.Find("/CONSTANTS/SOUNDS/HighScoreSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.NewHighScore].Volume = m_Sounds[(int)GameAudio.NewHighScore].Sound.volume;
		m_Sounds[(int)GameAudio.Reload].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ReloadSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Reload].Volume = m_Sounds[(int)GameAudio.Reload].Sound.volume;
		m_Sounds[(int)GameAudio.SignHit].Sound = GameObject.Find("/CONSTANTS/SOUNDS/SignHit").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.SignHit].Volume = m_Sounds[(int)GameAudio.SignHit].Sound.volume;
		m_Sounds[(int)GameAudio.EnterBasket].Sound = GameObject.Find("/CONSTANTS/SOUNDS/EnterBasket").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.EnterBasket].Volume = m_Sounds[(int)GameAudio.EnterBasket].Sound.volume;
		m_Sounds[(int)GameAudio.BonusRound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BonusRoundSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.BonusRound].Volume = m_Sounds[(int)GameAudio.BonusRound].Sound.volume;
		m_Sounds[(int)GameAudio.OpenFloor].Sound = GameObject.Find("/CONSTANTS/SOUNDS/OpenFloor").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.OpenFloor].Volume = m_Sounds[(int)GameAudio.OpenFloor].Sound.volume;
		m_Sounds[(int)GameAudio.Switch].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Switch").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Switch].Volume = m_Sounds[(int)GameAudio.Switch].Sound.volume;
		m_Sounds[(int)GameAudio.BringLevel].Sound = GameObject.Find("/CONSTANTS/SOUNDS/LevelLand").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.BringLevel].Volume = m_Sounds[(int)GameAudio.BringLevel].Sound.volume;
		m_Sounds[(int)GameAudio.Paint].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Paint").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Paint].Volume = m_Sounds[(int)GameAudio.Paint].Sound.volume;
		m_Sounds[(int)GameAudio.RemoveBackprint].Sound = GameObject.Find("/CONSTANTS/SOUNDS/RemoveBackprint").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.RemoveBackprint].Volume = m_Sounds[(int)GameAudio.RemoveBackprint].Sound.volume;
		m_Sounds[(int)GameAudio.CoinCollect].Sound = GameObject.Find("/CONSTANTS/SOUNDS/CoinSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.CoinCollect].Volume = m_Sounds[(int)GameAudio.CoinCollect].Sound.volume;
		m_Sounds[(int)GameAudio.BallSound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BallSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.BallSound].Volume = m_Sounds[(int)GameAudio.BallSound].Sound.volume;
		m_Sounds[(int)GameAudio.Fireworks].Sound = GameObject.Find("/CONSTANTS/SOUNDS/FireworksSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Fireworks].Volume = m_Sounds[(int)GameAudio.Fireworks].Sound.volume;
		m_Sounds[(int)GameAudio.Click].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ClickSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Click].Volume = m_Sounds[(int)GameAudio.Click].Sound.volume;
		m_Sounds[(int)GameAudio.GameOver].Sound = GameObject.Find("/CONSTANTS/SOUNDS/GameOverSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.GameOver].Volume = m_Sounds[(int)GameAudio.GameOver].Sound.volume;
		m_Sounds[(int)GameAudio.SpinSound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/SpinSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.SpinSound].Volume = m_Sounds[(int)GameAudio.SpinSound].Sound.volume;
		m_Sounds[(int)GameAudio.EndSpinSound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/EndSpinSound").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.EndSpinSound].Volume = m_Sounds[(int)GameAudio.EndSpinSound].Sound.volume;
		m_Sounds[(int)GameAudio.CoinsGoUp].Sound = GameObject.Find("/CONSTANTS/SOUNDS/CoinsGoUp").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.CoinsGoUp].Volume = m_Sounds[(int)GameAudio.CoinsGoUp].Sound.volume;
		m_Sounds[(int)GameAudio.CoinsStop].Sound = GameObject.Find("/CONSTANTS/SOUNDS/CoinsStop").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.CoinsStop].Volume = m_Sounds[(int)GameAudio.CoinsStop].Sound.volume;
		m_Sounds[(int)GameAudio.Checkpoint].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Checkpoint").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Checkpoint].Volume = m_Sounds[(int)GameAudio.Checkpoint].Sound.volume;
		m_Sounds[(int)GameAudio.Purchase].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Purchase").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Purchase].Volume = m_Sounds[(int)GameAudio.Purchase].Sound.volume;
		m_Sounds[(int)GameAudio.BombLeft].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BombsScale").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.BombLeft].Volume = m_Sounds[(int)GameAudio.BombLeft].Sound.volume;
		m_Sounds[(int)GameAudio.ShuffleOn].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ShuffleOn").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.ShuffleOn].Volume = m_Sounds[(int)GameAudio.ShuffleOn].Sound.volume;
		m_Sounds[(int)GameAudio.ShuffleOff].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ShuffleOff").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.ShuffleOff].Volume = m_Sounds[(int)GameAudio.ShuffleOff].Sound.volume;
		m_Sounds[(int)GameAudio.ExtraOn].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ExtraOn").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.ExtraOn].Volume = m_Sounds[(int)GameAudio.ExtraOn].Sound.volume;
		m_Sounds[(int)GameAudio.Drumroll].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Drumroll").GetComponent<AudioSource>();
		m_Sounds[(int)GameAudio.Drumroll].Volume = m_Sounds[(int)GameAudio.Drumroll].Sound.volume;
		m_Amplifier = 0.65f;
		// Replaces each Volume set above with the source's current volume times 0.65, so a source
		// at 0.8 ends with a base of 0.52.
		for (int j = 0; j < m_Sounds.Length; j++)
		{
			m_Sounds[j].Volume = m_Sounds[j].Sound.volume * m_Amplifier;
		}
		// Hands the same factor to Analysis.
		Analysis.SetVolume(m_Amplifier);
	}

	/// <summary>
	/// While the ball sound plays, its pitch follows m_BallStartPitch + AverageVelocity * 0.005, so
	/// a start pitch of 1 at an average velocity of 40 gives 1.2. The flag drops once the source
	/// stops, and after that the pitch is no longer touched.
	/// </summary>
	public void Update()
	{
		if (m_BallSoundPlaying)
		{
			if (!CurrentSound.isPlaying)
			{
				m_BallSoundPlaying = false;
			}
			CurrentSound.pitch = m_BallStartPitch + RubberScript.AverageVelocity * 0.005f;
		}
	}

	/// <summary>
	/// Plays SignHit without changing CurrentSound or the ball flag, so a running ball sound keeps
	/// its pitch tracking.
	/// </summary>
	public void PlayScoreFlying()
	{
		m_Sounds[(int)GameAudio.SignHit].Sound.volume = m_Sounds[(int)GameAudio.SignHit].Volume * SfxVolume;
		m_Sounds[(int)GameAudio.SignHit].Sound.Play();
	}

	/// <summary>
	/// Picks the Goal source's clip from the run's progress: the current score in FreeThrows, the
	/// combo in HighScore and InGameChallenge. Up to 3 gives POP_0, above 3 up to 5 gives POP_1,
	/// and above 5 gives POP_2, so a combo of 4 plays POP_1. Other modes keep whatever clip the
	/// Goal source last had.
	/// </summary>
	public void PlayBasketPop(float pitch)
	{
		m_BallSoundPlaying = false;
		switch (TigerManager.Instance.CurrentMode)
		{
		case TigerManager.GameMode.FreeThrows:
			if (HUDManager.Instance.CurrentScore <= 3)
			{
				m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[0];
			}
			else if (HUDManager.Instance.CurrentScore > 3 && HUDManager.Instance.CurrentScore <= 5)
			{
				m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[1];
			}
			else if (HUDManager.Instance.CurrentScore > 5)
			{
				m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[2];
			}
			break;
		case TigerManager.GameMode.HighScore:
		case TigerManager.GameMode.InGameChallenge:
			if (TigerManager.Instance.Combo <= 3)
			{
				m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[0];
			}
			else if (TigerManager.Instance.Combo > 3 && TigerManager.Instance.Combo <= 5)
			{
				m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[1];
			}
			else if (TigerManager.Instance.Combo > 5)
			{
				m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[2];
			}
			break;
		}
		// Unlike Play, this method always applies the pitch, 0 included.
		m_Sounds[(int)GameAudio.Goal].Sound.pitch = pitch;
		m_Sounds[(int)GameAudio.Goal].Sound.volume = m_Sounds[(int)GameAudio.Goal].Volume * SfxVolume;
		// Recorded as CurrentSound so FxPlaying can report it; Goal is index 3, inside the range
		// FxPlaying scans.
		CurrentSound = m_Sounds[(int)GameAudio.Goal].Sound;
		CurrentSound.Play();
	}

	/// <summary>
	/// Stops ball pitch tracking but leaves CurrentSound as it was.
	/// </summary>
	public void PlayClick()
	{
		m_BallSoundPlaying = false;
		m_Sounds[(int)GameAudio.Click].Sound.volume = m_Sounds[(int)GameAudio.Click].Volume * SfxVolume;
		m_Sounds[(int)GameAudio.Click].Sound.Play();
	}

	/// <summary>
	/// PlaySpin and StopSpin work on the same source, so a spin started here runs until StopSpin is
	/// called or its clip ends.
	/// </summary>
	public void PlaySpin()
	{
		m_Sounds[(int)GameAudio.SpinSound].Sound.volume = m_Sounds[(int)GameAudio.SpinSound].Volume * SfxVolume;
		m_Sounds[(int)GameAudio.SpinSound].Sound.Play();
	}

	public void StopSpin()
	{
		m_Sounds[(int)GameAudio.SpinSound].Sound.Stop();
	}

	/// <summary>
	/// Stops the CoinsGoUp source, whichever call started it.
	/// </summary>
	public void StopCoinCount()
	{
		m_Sounds[(int)GameAudio.CoinsGoUp].Sound.Stop();
	}

	/// <summary>
	/// A pitch of 0, the default, keeps the source's current pitch, so a pitch set by an earlier
	/// call stays in force.
	/// </summary>
	public void Play(GameAudio sound, float pitch = 0f)
	{
		m_BallSoundPlaying = false;
		CurrentSound = m_Sounds[(int)sound].Sound;
		if (pitch != 0f)
		{
			CurrentSound.pitch = pitch;
		}
		m_Sounds[(int)sound].Sound.volume = m_Sounds[(int)sound].Volume * SfxVolume;
		CurrentSound.Play();
		// Only the ball sound turns on pitch tracking. Its given pitch becomes the base, so with
		// the default 0, Update drives the pitch from 0 plus the velocity term.
		if (sound == GameAudio.BallSound)
		{
			m_BallStartPitch = pitch;
			m_BallSoundPlaying = true;
		}
	}

	/// <summary>
	/// Points CurrentSound at a source without playing it or clearing the ball flag, so FxPlaying,
	/// and Update while the flag is set, then act on that source.
	/// </summary>
	public void SetForAnalysis(GameAudio sound)
	{
		CurrentSound = m_Sounds[(int)sound].Sound;
	}

	/// <summary>
	/// When the current sound is AddLife, it is swapped for SignHit and true is returned without
	/// checking playback; the next call then reports on SignHit.
	/// </summary>
	public bool FxPlaying()
	{
		if (CurrentSound == m_Sounds[(int)GameAudio.AddLife].Sound)
		{
			CurrentSound = m_Sounds[(int)GameAudio.SignHit].Sound;
			return true;
		}
		// The implicit bool test is false for a null or destroyed source. Only the first five
		// GameAudio slots, NewHighScore through OpenFloor, count, so a playing Click (index 20)
		// returns false.
		if (CurrentSound && CurrentSound.isPlaying)
		{
			for (int i = 0; i < 5; i++)
			{
				if (CurrentSound == m_Sounds[i].Sound)
				{
					FxInPlay = i;
					return true;
				}
			}
		}
		return false;
	}
}
