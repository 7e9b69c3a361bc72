using UnityEngine;

/// <summary>
/// Precomputed spectrum averages that Analysis plays back, one per 1/18 s: seven songs of a minute
/// and five effects of a second, each value between about 0.0001 and 0.001.
/// </summary>
public class SongValues
{
	public struct Values
	{
		public float[] AverageValues;
	}

	public Values[] Songs;
	public Values[] Effects;

	public SongValues()
	{
		Songs = new Values[7];
		for (int i = 0; i < Songs.Length; i++)
		{
			Songs[i].AverageValues = Pulse(60 * 18, 4 + i);
		}
		Effects = new Values[5];
		for (int i = 0; i < Effects.Length; i++)
		{
			Effects[i].AverageValues = Pulse(18, 2 + i);
		}
	}

	/// <summary>
	/// A beat that swells and falls every beatLength values.
	/// </summary>
	private static float[] Pulse(int length, int beatLength)
	{
		float[] values = new float[length];
		for (int v = 0; v < length; v++)
		{
			values[v] = 0.0001f + 0.0009f * (0.5f + 0.5f * Mathf.Sin(2f * Mathf.PI * v / beatLength));
		}
		return values;
	}
}
