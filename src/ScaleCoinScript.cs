/*
 * Plays a short pulse whenever the static Scale flag is set: over about a tenth of a second the
 * object grows to TargetScale and tilts to TargetRot. It then snaps back to its start scale and
 * the identity rotation, and clears the flag. TargetRot is negated after each pulse, so successive
 * pulses tilt to alternate sides.
 */
using UnityEngine;

public class ScaleCoinScript : MonoBehaviour 
{
	private Vector3 m_StartScale;
	public Vector3 TargetScale;
	public Vector3 TargetRot;
	
	private float m_Timer;
	
	public static bool Scale;
	
	private Quaternion m_Rot;
	
	private void Start () 
	{
		m_StartScale = transform.localScale;
	}
	
	private void Update () 
	{
		if (Scale)
		{
			if (m_Timer < 1f)
			{
				m_Timer = Mathf.Min(1f, m_Timer + Time.deltaTime*10f);
				transform.localScale = Vector3.Lerp(m_StartScale, TargetScale, m_Timer);
				m_Rot.eulerAngles = Vector3.Lerp(Vector3.zero, TargetRot, m_Timer);
				transform.rotation = m_Rot;
			}
			
			if (m_Timer == 1f)
			{
				m_Timer = 0f;
				transform.localScale = m_StartScale;
				transform.rotation = Quaternion.identity;
				TargetRot = -TargetRot;
				Scale = false;
			}
		}
	}
}
