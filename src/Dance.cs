/*
 * Animates an object to values from Analysis: scale follows ScalingValue, and rotation and
 * movement swing back and forth at rates driven by RotatingValue. Update first checks game state,
 * the static StopDance flag and visibility, and with OnlySfx whether a sound effect is playing. It
 * then calls DoRotate and DoMove, each a small state machine that interpolates toward a target and
 * picks the next target when its timer reaches 1. RotateScript turns Rotate off and on around its
 * own mode turn.
 */
using UnityEngine;

public class Dance : MonoBehaviour 
{
	public float RotationSpeed = 0.5f;
	public float MovementSpeed = 0.5f;
	public int ArcLength = 20;
	public float StepLength = 0.2f;
	public Vector3 MovementAxis = new Vector3(0f, 0f, 1f);
	public Vector3 RotationAxis = new Vector3(0f, 0f, 1f);
	public Vector3 ScalingVector = new Vector3(1f, 1f, 1f);
	
	private float m_RotationTimer;
	private float m_MovementTimer;
	
	private Quaternion m_PreviousRot;
	private Quaternion m_TargetRot;
	
	private Vector3 m_PreviousPos;
	private Vector3 m_TargetPos;
	
	private SwingDirection m_CurrentSwing;
	private SwingDirection m_PreviousSwing;
	
	private MoveDirection m_CurrentMove;
	private MoveDirection m_PreviousMove;
	
	/// <summary>
	/// Euler angles captured in Start; every swing target is an offset from this rest rotation.
	/// </summary>
	private Vector3 m_StartRot;
	public bool Scale;
	public bool Rotate;
	public bool Move;
	public bool MenuItem;
	public bool OnlySfx;
	/// <summary>
	/// Base scale multiplied by ScalingValue each frame; UpdateScale captures it again.
	/// </summary>
	private Vector3 m_StartScale;
	
	/// <summary>
	/// Static, so setting it stops the dance on every instance at once.
	/// </summary>
	public static bool StopDance;
	private Renderer m_Renderer;

    private static bool MusicOff;
	
	/// <summary>
	/// The swing runs Left, Straight, Right, Straight, Left. Straight checks the previous swing to
	/// know which side comes next.
	/// </summary>
	private enum SwingDirection 
	{
		Left = 0,
		Straight,
		Right
	}
	
	private enum MoveDirection 
	{
		Left = 0,
		Straight,
		Right
	}
	
	private void Start () 
	{
		m_Renderer = GetComponent<Renderer>();
		m_CurrentSwing = SwingDirection.Left;
		m_CurrentMove = MoveDirection.Left;
		
		m_StartRot = GetComponent<Renderer>().transform.rotation.eulerAngles;
		m_StartScale = GetComponent<Renderer>().transform.localScale;
		
		m_PreviousRot.eulerAngles = m_StartRot;
		m_PreviousPos = m_TargetPos = transform.position;
		// The arc in degrees is 5π times RotatingValue, capped at ArcLength. RotatingValue 1 gives
		// about 15.7; RotatingValue 2 gives about 31.4, which the default cap cuts to 20.
		float arc = Mathf.PI*(5*Analysis.RotatingValue);
		arc = Mathf.Min(ArcLength, arc);
		// The first target is set here, so the first swing heads to the negative side along
		// RotationAxis.
		m_TargetRot = Quaternion.Euler(m_StartRot.x - arc*RotationAxis.x, m_StartRot.y - arc*RotationAxis.y, m_StartRot.z - arc*RotationAxis.z);

        MusicOff = Account.Instance.MusicOff() == 1;
	}

    public static void CloseMusic(bool close)
    {
        MusicOff = close;
    }
	
	private void Update () 
	{
		// With OnlySfx set, the object holds still while no sound effect is playing.
		if (OnlySfx)
		{
			if (!AudioManager.Instance.FxPlaying())
			{
				return;
			}
		}

        // Menu items freeze during the main game, and every dancer freezes during a global pause.
        if (GameManager.CurrentGameState == GameManager.GameState.MainGame && MenuItem)
        {
            return;
        }

		if (GameManager.CurrentGameState == GameManager.GameState.GlobalPause)
		{
			return;
		}
		
		// Renderers off screen skip all animation work.
		if (!StopDance && m_Renderer.isVisible)
		{
			if (Scale)
			{
				// Scale is rebuilt from the base each frame rather than built up, then multiplied
				// per axis by ScalingVector.
				m_Renderer.transform.localScale = new Vector3(m_StartScale.x*Analysis.ScalingValue, m_StartScale.y*Analysis.ScalingValue, m_StartScale.z*Analysis.ScalingValue);	
				m_Renderer.transform.localScale = Vector3.Scale(m_Renderer.transform.localScale, ScalingVector);
			}
			
			if (Rotate)
			{
				DoRotate();
			}
			
			if (Move)
			{
				DoMove();
			}
		}
	}
	
	/// <summary>
	/// Call this after changing the scale from outside, so the dance multiplies the new size
	/// instead of going back to the old one.
	/// </summary>
	public void UpdateScale()
	{
		m_StartScale = GetComponent<Renderer>().transform.localScale;
	}
	
	private void DoRotate()
	{
		float arc = Mathf.PI*(5*Analysis.RotatingValue);
		arc = Mathf.Min(ArcLength, arc);
		
		if (m_RotationTimer < 1f)
		{
			// The speed of progress scales with RotatingValue, so at zero the swing stalls
			// partway. Mathf.Min stops the timer at exactly 1, so the equality test below fires.
			m_RotationTimer = Mathf.Min(1f, m_RotationTimer + Analysis.RotatingValue*Time.deltaTime*RotationSpeed);
			m_Renderer.transform.rotation = Quaternion.Slerp(m_PreviousRot, m_TargetRot, m_RotationTimer);
		}
		
		if (m_RotationTimer == 1f)
		{
			// Each case picks the target for the next swing. The arc is worked out again here, so
			// changes in RotatingValue take effect at swing boundaries.
			switch(m_CurrentSwing)
			{
			case SwingDirection.Left:
                m_TargetRot = Quaternion.Euler(m_StartRot.x - arc * RotationAxis.x, m_StartRot.y - arc * RotationAxis.y, m_StartRot.z - arc * RotationAxis.z);
				m_PreviousSwing = m_CurrentSwing;
				m_CurrentSwing = SwingDirection.Straight;
				break;
			case SwingDirection.Straight:
				if (m_PreviousSwing == SwingDirection.Left)
				{
					m_PreviousSwing = m_CurrentSwing;
					m_CurrentSwing = SwingDirection.Right;
				}
				else if (m_PreviousSwing == SwingDirection.Right)
				{
					m_PreviousSwing = m_CurrentSwing;
					m_CurrentSwing = SwingDirection.Left;
				}
				m_TargetRot = Quaternion.Euler(m_StartRot);
				break;
			case SwingDirection.Right:
                m_TargetRot = Quaternion.Euler(m_StartRot.x + arc * RotationAxis.x, m_StartRot.y + arc * RotationAxis.y, m_StartRot.z + arc * RotationAxis.z);
				m_PreviousSwing = m_CurrentSwing;
				m_CurrentSwing = SwingDirection.Straight;
				break;
			}
			
			// The next swing starts from wherever this one ended.
			m_PreviousRot = GetComponent<Renderer>().transform.rotation;
			m_RotationTimer = 0f;
		}
	}
	
	/// <summary>
	/// Follows the DoRotate pattern but moves position. The Straight state leaves the target
	/// unchanged, so the object holds in place for one cycle between steps.
	/// </summary>
	private void DoMove()
	{
		if (m_MovementTimer < 1f)
		{
			// Movement timing uses RotatingValue, not ScalingValue.
			m_MovementTimer = Mathf.Min(1f, m_MovementTimer + Analysis.RotatingValue*Time.deltaTime*MovementSpeed);
			transform.position = Vector3.Lerp(m_PreviousPos, m_TargetPos, m_MovementTimer);
		}
		
		if (m_MovementTimer == 1f)
		{
			m_PreviousPos = transform.position;
			
			switch(m_CurrentMove)
			{
			case MoveDirection.Left:
				// Left steps forward along MovementAxis by ScalingValue times StepLength, for
				// example 1.5 × 0.2 = 0.3 units. Right steps back by the amount at that moment, so
				// the position drifts when ScalingValue differs between the two steps.
				m_TargetPos = new Vector3(m_PreviousPos.x + MovementAxis.x*(Analysis.ScalingValue*StepLength), m_PreviousPos.y + MovementAxis.y*(Analysis.ScalingValue*StepLength), m_PreviousPos.z + MovementAxis.z*(Analysis.ScalingValue*StepLength));
				m_PreviousMove = m_CurrentMove;
				m_CurrentMove = MoveDirection.Straight;
				break;
			case MoveDirection.Straight:
				if (m_PreviousMove == MoveDirection.Left)
				{
					m_PreviousMove = m_CurrentMove;
					m_CurrentMove = MoveDirection.Right;
				}
				else if (m_PreviousMove == MoveDirection.Right)
				{
					m_PreviousMove = m_CurrentMove;
					m_CurrentMove = MoveDirection.Left;
				}
				break;
			case MoveDirection.Right:
				m_TargetPos = new Vector3(m_PreviousPos.x - MovementAxis.x*(Analysis.ScalingValue*StepLength), m_PreviousPos.y - MovementAxis.y*(Analysis.ScalingValue*StepLength), m_PreviousPos.z - MovementAxis.z*(Analysis.ScalingValue*StepLength));
				m_PreviousMove = m_CurrentMove;
				m_CurrentMove = MoveDirection.Straight;
				break;
			}
			
			m_MovementTimer = 0f;
		}
	}
}
