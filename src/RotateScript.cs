/*
 * Spins an object around z, or around y when Y is set, at Speed degrees per second. With
 * ModeSwitch set, it instead makes one full 360-degree turn each time the static ModesPressed flag
 * is raised, in a direction set by TigerManager's current mode. During that turn it switches off
 * the sibling Dance component's rotation and switches it back on when the turn ends.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour 
{
	private Vector3 m_StartRot;
	private Vector3 m_TargetRot;
	private Quaternion m_Rotation;
	public float Speed;
	public bool Y;
	public bool ModeSwitch;
	private float m_LerpTimer;
	
	/// <summary>
	/// Static: the first ModeSwitch instance to see it clears it, so any other ModeSwitch instance
	/// updating later misses that press.
	/// </summary>
	public static bool ModesPressed;
    private bool m_RotateButton;
	
	private Dance m_Dance;
	
	private void Start () 
	{
		m_StartRot = transform.rotation.eulerAngles;
		m_Rotation.eulerAngles = m_StartRot;
		m_TargetRot = new Vector3(m_StartRot.x, m_StartRot.y, -m_StartRot.z);

        m_Dance = GetComponent<Dance>();
	}
	
	private void Update () 
	{
		// A Speed of 0 stops both the spin and the mode turns.
		if (Speed == 0f)
		{
			return;
		}
		
		if (ModeSwitch && ModesPressed)
		{
            m_Dance.Rotate = false;
            ModesPressed = false;
			m_StartRot = transform.rotation.eulerAngles;
			m_Rotation.eulerAngles = m_StartRot;
			
			if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)
			{
                // Lerping raw Euler angles by ±360 gives one visible full turn, where a quaternion
                // slerp would see no change at all.
                m_TargetRot = new Vector3(m_StartRot.x, m_StartRot.y, m_StartRot.z-360);
			}
			else  
			{
                m_TargetRot = new Vector3(m_StartRot.x, m_StartRot.y, m_StartRot.z+360);
            }

			m_LerpTimer = 0f;
			m_RotateButton = true;
		}
		
		if (!ModeSwitch)
		{	
			if (Y)
			{
				// The spin builds up in m_Rotation while x stays pinned to the start value.
				m_Rotation.eulerAngles = new Vector3(m_StartRot.x, m_Rotation.eulerAngles.y - Time.deltaTime*(Speed), m_Rotation.eulerAngles.z);				
			}
			else  
			{
                m_Rotation.eulerAngles = new Vector3(m_StartRot.x, m_StartRot.y, m_Rotation.eulerAngles.z - Time.deltaTime*(Speed));				
			}
		
			transform.rotation = m_Rotation;
		}
		else if (ModeSwitch && m_RotateButton)
		{
			if (m_LerpTimer < 1f)
			{
				// The rate falls as the turn goes on, as Speed × (1 − t), but never below 1.5, so
				// the turn eases out. With Speed 4, it starts at 4 per second and settles at 1.5
				// once t passes 0.625.
				m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime*Mathf.Max(1.5f, Speed - Speed*m_LerpTimer));
				m_Rotation.eulerAngles = Vector3.Lerp(m_StartRot, m_TargetRot, m_LerpTimer);
				transform.rotation = m_Rotation;
			}
			
			if (m_LerpTimer == 1f)
			{
				// Dance's swing resumes only after the turn completes.
				m_Dance.Rotate = true;
				m_RotateButton = false;
				m_LerpTimer = 0f;
			}
		}
	}
}
