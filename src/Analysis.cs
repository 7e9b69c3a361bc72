/*
 * Plays a shuffled soundtrack and turns precomputed per-track average values into two shared
 * values, RotatingValue and ScalingValue, that other code reads. Start loads seven clips and picks
 * an opening track from a list that grows with the highscore. If an AudioSource is present, it
 * then runs Read about eighteen times a second. Each Read changes track when one ends or PlayNext
 * was called, then steps through the SongValues table for the current track. While a sound effect
 * plays, the effect's table is stepped as well and its values replace the song's for that tick.
 */
using UnityEngine;

public class Analysis : MonoBehaviour
{
	public static AudioSource Soundtrack;
	const int SIGNAL_BUFFER_LENGTH = 8192;
	const int NUM_OF_TRACKS = 7;

	float[] m_Spectrum = new float[SIGNAL_BUFFER_LENGTH];
	float m_RangeSetter;
	float m_SignalFraction;
	float m_SpectrumAverage;
	float m_Timer;

	public static float RotatingValue;
	public static float ScalingValue;

	AudioClip[] m_Soudtracks;
	int m_PlaylistIterator;
	public static float SoundtrackVolume;

	/// <summary>
	/// Track indices not yet played in the current shuffle round; the track being played is
	/// removed.
	/// </summary>
	System.Collections.Generic.List<int> m_AvailableTracks;
	SongValues m_SongValues;

	int m_SongAverageIterator = 0;
	int m_EffectAverageIterator = 0;
	int m_PreviousEffect = 0;

	public static bool TimeOut = false;
	/// <summary>
	/// Set by PlayNext and cleared by Read when it changes track.
	/// </summary>
	public static bool Skip = false;

	bool m_StopDance = false;

	void Start ()
	{
		m_AvailableTracks = new System.Collections.Generic.List<int>();
		ScalingValue = 0f;
		RotatingValue = 0f;

		m_SignalFraction = 1f / SIGNAL_BUFFER_LENGTH;
		m_RangeSetter = 2.3025f;

		Soundtrack = GetComponent<AudioSource>();
		m_Soudtracks = new AudioClip[NUM_OF_TRACKS];
		for(int i=0; i<m_Soudtracks.Length; i++)
		{
			m_Soudtracks[i] = Resources.Load("Sounds/Soundtracks/" + i) as AudioClip;
		}

		for(int x = 0; x < NUM_OF_TRACKS; x++)
		{
			m_AvailableTracks.Add(x);
		}

		
		// Opening tracks are drawn from this order, with highscore / 25 + 1 of them allowed, at
		// most 4. Example: a highscore of 60 allows 3, so the first track is 0, 2 or 5.
		int[] idx = new int[4]{0, 2, 5, 1};
		int availaibleSongs = PlayerPrefs.GetInt("HIGHSCORE")/25 + 1;
		availaibleSongs = Mathf.Min(idx.Length, availaibleSongs);

		int firstSongIndex = idx[Random.Range(0, availaibleSongs)];

		// The pool still holds 0 to 6 in order here, so the index equals the track number.
		m_PlaylistIterator = m_AvailableTracks[firstSongIndex];
		m_AvailableTracks.Remove(m_AvailableTracks[firstSongIndex]);

		m_SongValues = new SongValues();

		if(Soundtrack != null)
		{
			Soundtrack.clip = m_Soudtracks[firstSongIndex];

			Soundtrack.Play();
			SoundtrackVolume = Soundtrack.volume;
			// SoundtrackVolume keeps the clip's starting volume so SetVolume can rescale from it;
			// MusicOff of 1 mutes.
			Soundtrack.volume = Soundtrack.volume * (1 - Account.Instance.MusicOff());

			// A period of 0.0556 s gives about 18 calls per second, and each call moves one step
			// through the value tables.
			InvokeRepeating("Read", 0f, 0.055555556f);
		}
	}

	public static void SetVolume(float volume)
	{
		Soundtrack.volume = volume * SoundtrackVolume * (1 - Account.Instance.MusicOff());
	}

	public static void PlayNext()
	{
		Skip = true;
	}
	
	void Read()
	{
		// Returning during a global pause freezes both the playlist and the shared values.
		if(GameManager.CurrentGameState == GameManager.GameState.GlobalPause)
		{
			return;
		}
		
		if(Soundtrack != null)
		{
			if(!Soundtrack.isPlaying || Skip)
			{
				Skip = false;
				// A random pick from the pool, so no track repeats within a round.
				int newIterator = Random.Range(0, m_AvailableTracks.Count);

				m_PlaylistIterator = m_AvailableTracks[newIterator];
				m_AvailableTracks.Remove(m_AvailableTracks[newIterator]);

				
				// When the pool empties, it is refilled with all tracks but the one now starting, so
				// the shuffle can start another round.
				if(m_AvailableTracks.Count == 0)
				{
					for(int x = 0; x < NUM_OF_TRACKS; x++)
					{
						m_AvailableTracks.Add(x);
					}
					m_AvailableTracks.Remove(m_PlaylistIterator);
				}
				
				Soundtrack.clip = m_Soudtracks[m_PlaylistIterator];
				Soundtrack.Play();
				// Restarts the value table for the new track.
				m_SongAverageIterator = 0;

			}
		}

		if(Soundtrack != null)
		{
			if(Soundtrack.isPlaying && Soundtrack.time > 0)
			{
				if(!m_StopDance)
				{
					m_SpectrumAverage = m_SongValues.Songs[m_PlaylistIterator].AverageValues[m_SongAverageIterator];
					RotatingValue = m_SpectrumAverage * 10000;
					// Example: an average of 0 gives Log(10) - 2.3025 ≈ 0.000085, times 10000 ≈
					// 0.85, so ScalingValue ≈ 1 + (0.85 - 1) × 0.2 = 0.97; a larger average raises
					// it.
					float t = (Mathf.Log(m_SpectrumAverage + 10) - m_RangeSetter) * 10000;
					ScalingValue = 1 + (t - 1)*0.2f;

				}
				else
				{
					ScalingValue = 1;
					RotatingValue = 0;
				}

				m_SongAverageIterator++;
				// Wraps to the start when the step reaches Length - 1.
				if(m_SongAverageIterator == m_SongValues.Songs[m_PlaylistIterator].AverageValues.Length - 1)
				{
					m_SongAverageIterator = 0;
				}
			}
		}

		if(AudioManager.Instance.FxPlaying())
		{
			// A different effect restarts its table from the first step.
			if(AudioManager.Instance.FxInPlay != m_PreviousEffect)
			{
				m_EffectAverageIterator = 0;
			}
			if(!m_StopDance)
			{
				// Computed after the song values, so while an effect plays its values replace the
				// song's for this tick.
				m_SpectrumAverage = m_SongValues.Effects[AudioManager.Instance.FxInPlay].AverageValues[m_EffectAverageIterator];
				RotatingValue = m_SpectrumAverage * 10000;
				float t = (Mathf.Log(m_SpectrumAverage + 10) - m_RangeSetter) * 10000;

				ScalingValue = 1 + (t - 1)*0.2f;
			}
			else
			{
				ScalingValue = 1;
				RotatingValue = 0;
			}

			m_EffectAverageIterator++;
			if(m_EffectAverageIterator == m_SongValues.Effects[AudioManager.Instance.FxInPlay].AverageValues.Length - 1)
			{
				m_EffectAverageIterator = 0;
			}
			m_PreviousEffect = AudioManager.Instance.FxInPlay;
		}
	}

	void Analyze()
	{

		if(AudioManager.Instance.FxPlaying())
		{
			m_SpectrumAverage = 0;
			AudioManager.Instance.CurrentSound.GetSpectrumData(m_Spectrum, 0, FFTWindow.Triangle);
		}
		else if(Soundtrack != null)
		{
			if(Soundtrack.isPlaying)
			{
				Soundtrack.GetSpectrumData(m_Spectrum, 0, FFTWindow.Triangle);
			}
		}
		
		for (int i = 0; i < SIGNAL_BUFFER_LENGTH; i++) 
		{
			m_SpectrumAverage += m_Spectrum[i];
		}

		if(Soundtrack != null)
		{
			if(!Soundtrack.isPlaying)
			{
				int newIterator = Random.Range(0, m_AvailableTracks.Count);
				m_PlaylistIterator = m_AvailableTracks[newIterator];
				m_AvailableTracks.Remove(m_AvailableTracks[newIterator]);
				
				if(m_AvailableTracks.Count == 0)
				{
					for(int x = 0; x < NUM_OF_TRACKS; x++)
					{
						m_AvailableTracks.Add(x);
					}
					m_AvailableTracks.Remove(m_PlaylistIterator);
				}
				
				Soundtrack.clip = m_Soudtracks[m_PlaylistIterator];
				Soundtrack.Play();
			}
		}

		m_SpectrumAverage = m_SpectrumAverage * m_SignalFraction;
		RotatingValue = m_SpectrumAverage * 10000;
		float t = (Mathf.Log(m_SpectrumAverage + 10) - m_RangeSetter) * 10000;
		ScalingValue = 1 + (t - 1)*0.2f;
	}
}
