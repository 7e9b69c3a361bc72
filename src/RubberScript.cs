/*
 * Drives a ball that is aimed and thrown with the mouse or touch. SwipeControl turns the ball
 * toward the pointer. CheckMouse starts a charge when a press lands near the ball and drains Force
 * toward zero while the press is held. Release turns the swipe length and aim angle into a single
 * force and torque. After a half-second mini timer sets Launched, CheckIfStopped samples the
 * ball's speed each frame to adjust the trail, raise drag, show a skull or push a ball that is
 * stuck above the rim. Static fields share shot state with other scripts, and Reset restores
 * everything for the next throw.
 */
using UnityEngine;

public class RubberScript : MonoBehaviour
{
	/// <summary>
	/// Caps m_Timer, and is also the angular speed in CheckIfStopped below which stuck-ball pushes
	/// grow each cycle.
	/// </summary>
	private const float TIME = 0.1f;
	
	/// <summary>
	/// Value that Force is lerped down from during a charge; set back to (ConstForce, ConstForce)
	/// after a drained charge or a cancelled release.
	/// </summary>
	private Vector2 m_TargetForce;
	/// <summary>
	/// Both components fall toward zero while the press is held, then Release scales them by the
	/// aim direction and swipe length before applying them.
	/// </summary>
	public static Vector2 Force;
	
	/// <summary>
	/// Aim angle from ball to pointer; SwipeControl truncates it to whole degrees, then stores it
	/// in radians for Release.
	/// </summary>
	private float m_Angle;
	
	private GameObject m_Shadow;
	/// <summary>
	/// Becomes true only when the mini timer ends, and CheckIfStopped runs only while it is true.
	/// </summary>
	public static bool Launched;
	public static bool MiniTimerStarted;
	/// <summary>
	/// Set by the first collision after Start or Reset; aiming and input are ignored until then.
	/// </summary>
	public static bool Landed;
	
	/// <summary>
	/// Absolute velocities, up to 20 per cycle; m_SampleIterator counts the filled slots and wraps
	/// to zero at 20.
	/// </summary>
	private float[] m_BallVelocityYSamples;
	private float[] m_BallVelocityXSamples;
	private int m_SampleIterator;
	/// <summary>
	/// Counts non-floor hits before a goal; fewer hits give more coins.
	/// </summary>
	private int m_NumCollisions;
	private int m_CoinsToGive;
	private int	m_StuckIterations;
	
	private float m_Timer;
	private float m_SwipeTimer;
	
	private Vector2 m_Distance;
	private Vector2 m_BasketPos;

	private Vector3 m_TouchPoint;
	private Vector3 m_ReleasePoint;
	
	/// <summary>
	/// Fraction of force added per unit of swipe length; for example, 0.1 with a 10-unit swipe
	/// doubles the force.
	/// </summary>
	public float DistanceCoef;

	/// <summary>
	/// Drain rate of a held charge; with TimeCoef 2, Force reaches zero after half a second.
	/// </summary>
	public float TimeCoef;
	
	public float ConstForce;
	
	private TrailRenderer m_Trail;
	private TrailRenderer m_Fingertrail;

	public static ParticleSystem ShockWave;
	
	private float m_MiniTimer;
	
	private bool m_Charge;
	private bool m_GaveCoins;
	private bool m_Tilting;
	
	private string m_ColliderName;
	
	public static Vector3 HitPoint;
	
	private Collider m_FloorCollider;
	
	private Rigidbody m_Body;
	
	/// <summary>
	/// Published collision count, clamped to 8 once a goal pays out coins.
	/// </summary>
	public static int GoalPitch;
	
	private bool m_GoRight;
	
	public static float VelocityY;
	public static float AverageVelocity;
	
	private float m_SpiderTimer;
	
	/// <summary>
	/// Press offset from the ball centre (right plus below), multiplied by Force.x to get the
	/// release torque.
	/// </summary>
	private float m_Spin;
	
	/// <summary>
	/// Seconds of stop checks since Reset; stalled-ball handling waits for 5.
	/// </summary>
	private float m_IterationTimer;
	
	private float m_SkullTimer;
	
	private GameObject m_Skull;
	
	// Use this for initialization
	private void Start()
	{
		// 100 physics steps per second; Reset sets the same value.
		Time.fixedDeltaTime = 0.01f;
		Landed = false;
		
		m_Trail = GetComponentInChildren<TrailRenderer>();
		// Static, so when several balls exist, the last one started owns it; OnCollisionEnter does
		// nothing until it is set.
		ShockWave = GetComponentInChildren<ParticleSystem>();
		ShockWave.startSize = 0.14f * transform.localScale.x;

		Vector2 ballPos = LevelSettings.GetBallPosition(TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel);
		m_BasketPos = LevelSettings.BasketPosition[TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel];
		
		transform.position = new Vector3(ballPos.x, ballPos.y, -4.5f);
		m_Trail.transform.position = transform.position;
		m_Trail.transform.parent = transform;
		m_Trail.enabled = false;
		
		// A detached copy of the trail that follows the pointer during a charge.
		m_Fingertrail = Instantiate(m_Trail);
		m_Fingertrail.transform.parent = null;
		
		m_BallVelocityXSamples = new float[20];
		m_BallVelocityYSamples= new float[20];
		m_Shadow = GameObject.Find("BallShadow");
		m_Shadow.transform.parent = null;

		m_FloorCollider = GameObject.Find("Floor").GetComponent<Collider>();

		// World 18 keeps its current gravity here, but Reset sets -40 for every world.
		if(TigerManager.Instance.CurrentWorld != 18){
			Physics.gravity = new Vector3(0, -40, 0);
		}
		
		m_Body = GetComponent<Rigidbody>();
		// Bounciness stays 0 until Release sets it to 1, so the ball lands without bouncing.
		m_Body.GetComponent<Collider>().material.bounciness = 0;
		
		m_TargetForce = new Vector2(ConstForce, ConstForce);
		Launched = false;
		
		m_Charge = false;
		
		m_ColliderName = string.Empty;
		// Kept hidden at zero scale until CheckIfStopped grows it.
		m_Skull = Instantiate((GameObject)Resources.Load("Prefabs/Skull"));
		if(m_Skull != null){
			m_Skull.transform.localScale = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		ShowShadow();
		
		VelocityY = m_Body.velocity.y;
		// The product of the two velocity components is negative when they have opposite signs,
		// so its size is taken before the square root.
		AverageVelocity = Mathf.Sqrt(Mathf.Abs(m_Body.velocity.y * m_Body.velocity.x));

		if(GameManager.CurrentGameState == GameManager.GameState.MainGame)
		{
			// While the mini timer runs, the rest of this branch is skipped.
			if(MiniTimerStarted)
				RunMiniTimer();
			else if(!TigerManager.Instance.Paused && !TutorialManager.Instance.Showing)
			{
				// Input is taken only before launch, after the first landing and once the level
				// transition reports it has landed.
				if(!Launched && Landed && TransitionManager.Instance.LevelLanded)
				{
					CheckMouse();
					
					SwipeControl();
				}
				
				// m_Timer saturates at TIME, so stop checks begin 0.1 s after Reset or SpawnCoins
				// set it to zero.
				m_Timer = Mathf.Min(TIME, m_Timer + Time.deltaTime);
				
				if(m_Timer >= TIME && !GoalScript.Goal && Launched && GameManager.CurrentGameState == GameManager.GameState.MainGame && TransitionManager.Instance.CurrentState == TransitionManager.State.Idle)
					CheckIfStopped();
				
				if(GoalScript.Goal)
				{
					// After a goal, a ball with y between -6.5 and -10 is snapped to -10; a ball
					// lower than that is left where it is.
					if(transform.position.y < -6.5f)
					{
						if(transform.position.y > -10f)
							transform.position = new Vector3(transform.position.x, -10, transform.position.z);
					}
					
					// m_GaveCoins limits payout to one call per goal.
					if(TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows && !m_GaveCoins)
						SpawnCoins();
				}
			}
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(ShockWave)
		{
			// Floor hits and hits after a goal don't count toward the coin penalty.
			if(!GoalScript.Goal && collision.collider.name != "Floor")
			{
			m_NumCollisions++;
			}
			GoalPitch = m_NumCollisions;
					
			if(collision != null)
			{
				if(collision.contacts != null)
				{
					HitPoint = collision.contacts[0].point;
				}
				else
					return;
			}
			else
				return;
			
			// The first contact freezes the ball where it rests until Release makes it dynamic
			// again.
			if(!Landed)
			{
				m_Body.isKinematic = true;
				Landed = true;
			}
			else if(m_ColliderName != collision.collider.name)
			{
				m_ColliderName = collision.collider.name;
			}
		}
	}
	
	private void CheckMouse()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			Physics.Raycast(ray, out hit);
			
			ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				// The press must land inside a 6 by 6 square centred on the ball.
				if(transform.position.x - 3.0f < hit.point.x && hit.point.x < transform.position.x + 3.0f)
				{
					if(transform.position.y - 3.0f < hit.point.y && hit.point.y < transform.position.y + 3.0f)
					{
						// For example, a press 1 right of and 0.5 below the centre gives a spin of
						// 1.5.
						m_Spin = hit.point.x - transform.position.x + (transform.position.y - hit.point.y);
						
						m_TouchPoint = hit.point;
						m_Charge = true;
						m_Fingertrail.enabled = true;
					}
				}
			}
		}

		if(Input.GetMouseButton(0) && m_Charge)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			Physics.Raycast(ray, out hit, 100.0f);
			
			// Lerp clamps its parameter, so once m_SwipeTimer passes 1, Force is zero; with
			// TimeCoef 1 and ConstForce 1000, Force is (750, 750) after 0.25 s.
			if(m_SwipeTimer < 1.0f)
			{
				m_SwipeTimer += Time.deltaTime * TimeCoef;
				
				Force = Vector3.Lerp(m_TargetForce, Vector3.zero, m_SwipeTimer);
			}
			if(m_SwipeTimer == 1.0f)
			{
				m_SwipeTimer = 0;
				m_TargetForce = Force;
			}
			
			m_Fingertrail.transform.position = new Vector3(hit.point.x, hit.point.y, -4.5f);
			
			// A fully drained charge is dropped with a shockwave, so the player must press again.
			if(Force.x == 0)
			{
				m_Charge = false;
				m_SwipeTimer = 0;
				m_TargetForce = new Vector2(ConstForce, ConstForce);
				ShockWave.Play();
			}
		}
		
		if(Input.GetMouseButtonUp(0) && m_Charge)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			Physics.Raycast(ray, out hit);
			Release(hit.point);
		}
	}
	
	private void SwipeControl()
	{
		// Runs every frame before launch, not only while the press is held.
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;
		Physics.Raycast(ray, out hit);
		
		m_Distance.x = hit.point.x - m_Body.transform.position.x;
		m_Distance.y = hit.point.y - m_Body.transform.position.y;
		
		m_Angle = Mathf.Atan2(m_Distance.y, m_Distance.x);
		// Negative angles wrap into 0 to 360; for example, -30 becomes 330.
		m_Angle = (int)(m_Angle * Mathf.Rad2Deg);
		
		if(m_Angle < 0.0f)
			m_Angle = 360 + m_Angle;
		
		m_Body.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, m_Angle), 10 * Time.deltaTime);
		
		m_Angle = m_Angle * Mathf.Deg2Rad;
	}
	
	private void Release(Vector3 hit)
	{
		m_ReleasePoint = hit;
		
		float tempDist = (m_ReleasePoint - m_TouchPoint).magnitude;
		
		// A swipe shorter than 1 unit or a drained charge cancels the throw without launching.
		if(tempDist < 1.0f || Force.x == 0)
		{
			m_Charge = false;
			m_SwipeTimer = 0;
			m_TargetForce = new Vector2(ConstForce, ConstForce);
			return;
		}
		
		m_Body.isKinematic = false;
		
		#region Take Coef
		tempDist = Mathf.Min(15,tempDist);
		
		m_Trail.enabled = true;
		// Force (800, 800) at 45 degrees becomes about (565.7, 565.7); with DistanceCoef 0.05 and
		// a 10-unit swipe, each component then grows by half to about 848.5.
		Force.x *= Mathf.Cos(m_Angle);
		Force.y *= Mathf.Sin(m_Angle);
		
		Force.x += Force.x * (tempDist * DistanceCoef);
		Force.y += Force.y * (tempDist * DistanceCoef);
		
		m_Body.AddForce(Force);
		m_Body.GetComponent<Collider>().material.bounciness = 1;
		
		m_Body.AddTorque(0, 0, Force.x * m_Spin);
		
		// Launched is set only when RunMiniTimer finishes.
		MiniTimerStarted = true;

		#endregion Take Coef
		
		// Pitch rises with force; a magnitude of 1000 gives 0.72.
		AudioManager.Instance.Play(AudioManager.GameAudio.BallSound, 0.57f + Force.magnitude*0.00015f);
		
		if(TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows)
			TigerManager.Instance.ShotsThrown++;
	}
	
	private void RunMiniTimer()
	{
		// Waits 0.5 s after release before stop checks may begin.
		m_MiniTimer = Mathf.Min(0.5f, m_MiniTimer + Time.deltaTime);
		
		if(m_MiniTimer >= 0.5f)
		{
			Launched = true;
			MiniTimerStarted = false;
			m_MiniTimer = 0;
		}
	}
	
	private void CheckIfStopped()
	{
		int world = TigerManager.Instance.CurrentWorld;
		// A frozen ball skips checks, except in world 8, where the shrink animation continues
		// while kinematic.
		if(m_Body.isKinematic && world != 8)
			return;
		m_SampleIterator++;

		m_IterationTimer += Time.deltaTime;
		bool beyondRim = transform.position.y > m_BasketPos.y+3.4f;		
		
		// The iterator is incremented first, so early frames of a cycle average fewer than 20
		// samples.
		m_BallVelocityXSamples[m_SampleIterator - 1] = Mathf.Abs(m_Body.velocity.x);
		m_BallVelocityYSamples[m_SampleIterator - 1] = Mathf.Abs(m_Body.velocity.y);

		float averageSampleX = 0;
		float averageSampleY = 0;

		for(int i = 0; i < m_SampleIterator; i++)
		{
			averageSampleX += m_BallVelocityXSamples[i];
			averageSampleY += m_BallVelocityYSamples[i];
		}
		
		averageSampleX /= m_SampleIterator;
		averageSampleY /= m_SampleIterator;

		float avSample = (averageSampleX + averageSampleY)*.5f;

		// Below 1 the spin is damped and the trail hidden, and above 20 the trail returns; at 8
		// the trail widths are 0.4 and 0.016.
		if (avSample < 1f)
		{
			m_Body.AddTorque(-m_Body.angularVelocity * Time.deltaTime * 20);
			m_Trail.enabled = false;
		}
		else
		{
			if (m_Trail.enabled)
			{
				m_Trail.startWidth = Mathf.Min(0.5f, avSample*.05f);
				m_Trail.endWidth = Mathf.Min(.5f, avSample * .002f);
			}
		}
		if (avSample > 20 && !m_Trail.enabled)
		{
			m_Trail.enabled = true;
		}

		float deltaX = transform.position.x - m_BasketPos.x;
		if(m_IterationTimer >= 5 && !m_Tilting)
		{
			
			// A ball still moving faster than 5 hides the skull and returns early, so the iterator
			// must wrap here.
			if (avSample > 5)
			{
				m_Skull.SetActive(false);
				m_Skull.transform.localScale = Vector3.zero;
				m_SkullTimer = 0;
				if (m_SampleIterator == 20)
				{
					m_SampleIterator = 0;
				}
				return;
			}
			// Once nearly still, the skull appears 1.2 above the ball, grows over about a third of
			// a second, then freezes the ball.
			if (avSample < 0.01f && m_Skull.transform.localScale != Vector3.one)
			{
				if (m_SkullTimer == 0)
				{		
					m_Skull.transform.parent = null;
					m_Skull.transform.rotation = Quaternion.identity;
					m_Skull.transform.position = new Vector3 (transform.position.x, transform.position.y+1.2f, transform.position.z);
					m_Skull.SetActive(true);
					m_Skull.transform.localScale = Vector3.zero;
				}
				if (m_SkullTimer < 1.0f)
				{
					m_SkullTimer = Mathf.Min (1.0f, m_SkullTimer+(Time.deltaTime * 3f));
					m_Skull.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, m_SkullTimer);
				}
				if (m_SkullTimer == 1.0f)
				{
					m_Body.isKinematic = true;
					if (world != 8)
						m_Skull.transform.parent = transform;
				}
			}
			// Drag is multiplied by (1 + deltaTime) each frame up to 10; world 17 does this only
			// above the rim within 5 units, and other worlds only elsewhere.
			if (beyondRim && Mathf.Abs(deltaX) <= 5.0f)
			{
				if (world == 17)
				{
					m_Body.AddTorque(-m_Body.angularVelocity * Time.deltaTime * 20);
					if (m_Body.drag < 10f)
					{
						m_Body.drag *= 1 + Time.deltaTime;
					}
				}
			}
			else if (world != 17)
			{
				if (m_Body.drag < 10f)
				{
					m_Body.drag *= 1 + Time.deltaTime;
				}
			}
		}
		// In world 8, a slow ball near the origin freezes, shrinks to nothing during the first
		// half of m_SpiderTimer (about one second), and drifts toward the origin; then
		// m_IterationTimer jumps to 5.
		if (avSample < 1 && world == 8)
		{
			m_Body.drag *= 1 + Time.deltaTime;
			if ((m_Body.drag > 5f && beyondRim) || m_IterationTimer >= 2)
			{
				if (Mathf.Abs(transform.position.x) <= 2.7f)
				{
					if (Mathf.Abs (transform.position.y) <= 2.7f)
					{
						if (m_SpiderTimer == 0)
						{
							Time.timeScale = 1f;
							m_Body.isKinematic = true;
						}
						if (m_SpiderTimer < 1f)
						{
							m_SpiderTimer = Mathf.Min(1.0f, m_SpiderTimer + (Time.deltaTime * .5f));
							transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_SpiderTimer * 2.0f);
							transform.position = Vector3.Lerp (transform.position, Vector3.zero, m_SpiderTimer);
						}
						if (m_SpiderTimer > .5f)
						{
							m_IterationTimer = 5;
						}
					}
				}
			}
		}
		// During the first 3 s, the ball is pushed sideways against its spin so that it rolls.
		if (Mathf.Abs(m_Body.angularVelocity.z) > 1 && m_IterationTimer < 3)
		{
			float tiltable =  -m_Body.angularVelocity.z * 10 * Time.deltaTime;
			m_Body.AddForce(tiltable, 0, 0);

		}
		// Each full cycle of 20 samples ends tilting, and worlds 11, 12 and 17 skip the rim push.
		if(m_SampleIterator == 20)
		{
			m_Tilting = false;
			
			m_SampleIterator = 0;
			if(world == 11 || world == 12 || world == 17)
				return;
			
			if(averageSampleX < 0.5f && !m_Body.isKinematic)
			{
				// A ball resting above the rim is pushed horizontally toward the basket's x.
				if(deltaX < 0 && beyondRim && Mathf.Abs(deltaX) <= 5.0f)
				{
					m_Tilting = true;
					
					m_GoRight = true;
				}
				else if(deltaX > 0 && beyondRim && Mathf.Abs(deltaX) <= 5.0f)
				{
					m_Tilting = true;
					
					m_GoRight = false;
				}
				else
				{
					return;
				}
					
				if(Mathf.Abs(m_Body.angularVelocity.z) > TIME)
				{
					float tempTorque = Mathf.Abs(m_Body.angularVelocity.z);
					
					if(m_GoRight)
					{						
						m_Body.AddTorque(0, 0, -tempTorque);
						
						m_Body.AddForce(tempTorque, 0, 0);
					}
					else
					{
						m_Body.AddTorque(0, 0, tempTorque);
						
						m_Body.AddForce(-tempTorque, 0, 0);
					}
				}
				else
				{
					// The push grows with the square of the stuck count: 10, 40, 90 and so on.
					m_StuckIterations++;
					
					float tempTorque = m_StuckIterations * m_StuckIterations * 10;
					
					if(m_GoRight)
					{						
						m_Body.AddTorque(0, 0, -tempTorque);
						
						m_Body.AddForce(tempTorque, 0, 0);
					}
					else
					{
						m_Body.AddTorque(0, 0, tempTorque);
						
						m_Body.AddForce(-tempTorque, 0, 0);
					}
				}
			}
		}
	}
	
	private void SpawnCoins()
	{
		// Using a bomb marks the goal as paid without giving coins.
		if(HUDManager.Instance.UsedBomb)
		{
			m_GaveCoins = true;
			
			return;
		}
		if(TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows || TigerManager.Instance.CurrentChallenge.BonusShots == 0)
		{
			m_NumCollisions = Mathf.Min(m_NumCollisions, 8);
			GoalPitch = m_NumCollisions;
			// For example, 3 hits at level 4 with combo 2 give (8 + 4) × 2 = 24 coins; 0 or 1 hits
			// give a base of 10.
			m_CoinsToGive = 11 - Mathf.Max(1, m_NumCollisions);
			m_CoinsToGive += TigerManager.Instance.CurrentLevel;
	
			m_CoinsToGive *= TigerManager.Instance.Combo;
	
			HUDManager.Instance.SetCoinsToGive(m_CoinsToGive);
			
			m_CoinsToGive = 0;
			m_GaveCoins = true;
		
		}
		m_Timer = 0;
	}
	
	public Vector3 GetForce()
	{
		return Force;
	}
	
	private void ShowShadow()
	{
		RaycastHit hitInfo;
		// Layer mask 1 lets the ray hit only layer 0.
		const int mask = 1;

		if (Physics.Raycast(transform.position, Vector3.down, out hitInfo, float.PositiveInfinity, mask))
		{
			// The shadow follows the hit x and keeps its own y and z.
			if(hitInfo.collider == m_FloorCollider){m_Shadow.GetComponent<Renderer>().enabled = true;
				m_Shadow.transform.position = new Vector3(hitInfo.point.x, m_Shadow.transform.position.y, m_Shadow.transform.position.z);
				
				// Scale is ball scale over height; for example, 1.15 at 2.3 units gives 0.5, so a
				// 1.15 ball's shadow hides above about 3.8 units.
				m_Shadow.transform.localScale = new Vector3(transform.localScale.x / hitInfo.distance, transform.localScale.x / hitInfo.distance, transform.localScale.x);
				if(m_Shadow.transform.localScale.x < 0.3f)
					m_Shadow.GetComponent<Renderer>().enabled = false;
				
				if(transform.position.y < -4.6f)
				m_Shadow.transform.localScale = new Vector3(2 * transform.localScale.x, 2 * transform.localScale.y, 1);
			}else{
				m_Shadow.GetComponent<Renderer>().enabled = false;
			}
		}
		else
			m_Shadow.GetComponent<Renderer>().enabled = false;
	}
	
	public void EnableShadow(bool enable)
	{
		// ShowShadow sets the renderer state again every frame, so this lasts only until the next
		// Update.
		m_Shadow.GetComponent<Renderer>().enabled = enable;
	}
	
	/// <summary>
	/// Returns the ball to its level start as a dynamic body, so it falls until its first collision
	/// freezes it again.
	/// </summary>
	public void Reset()
	{
		m_Trail.transform.position = transform.position;
		m_Trail.transform.parent = transform;
		m_Trail.startWidth = 0.5f;
		m_Trail.endWidth = 0.2f;
		m_Trail.enabled = false;
		m_Fingertrail.enabled = false;
		
		Vector2 ballPos = LevelSettings.GetBallPosition(TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel);
		m_BasketPos = LevelSettings.BasketPosition[TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel];

		m_IterationTimer = 0;
		m_Skull.transform.localScale = Vector3.zero;
		m_SpiderTimer = 0;
		
		m_SkullTimer = 0;
		m_Body.drag = 0.5f;
		
		transform.position = new Vector3(ballPos.x, ballPos.y, -4.5f);
		// Also undoes the world 8 shrink.
		transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
		
		m_Body.isKinematic = false;
		m_Body.velocity = Vector3.zero;
		m_Body.rotation = Quaternion.identity;
		
		m_TargetForce = Vector2.zero;
		Force = Vector2.zero;
	
		m_Angle = 0;
		
		Launched = false;	
		m_SampleIterator = 0;
		
		m_CoinsToGive = 0;	
		m_Timer = 0;
		m_SwipeTimer = 0;
		
		m_Distance = Vector2.zero;
		
		m_TouchPoint = Vector3.zero;
		m_ReleasePoint = Vector3.zero;
		
		m_Charge = false;
		
		m_GaveCoins = false;
		
		HitPoint = Vector3.zero;
		
		Landed = false;
		
		EnableShadow(true);
		
		Time.fixedDeltaTime = 0.01f;
		
		m_Tilting = false;
		
		MiniTimerStarted = false;
		m_MiniTimer = 0;
		
		m_StuckIterations = 0;
		
		m_BallVelocityXSamples = new float[20];
		m_BallVelocityYSamples= new float[20];

		m_Shadow.transform.parent = null;

		Physics.gravity = new Vector3(0, -40, 0);
		
		m_Body.GetComponent<Collider>().material.bounciness = 0;
		
		m_TargetForce = new Vector2(ConstForce, ConstForce);
		m_Charge = false;
		
		m_NumCollisions = 0;
		m_ColliderName = string.Empty;
		
		// 0.14 × 1.15 gives a shockwave size of 0.161.
		ShockWave.startSize = 0.14f * transform.localScale.x;
		ShockWave.Play();
	}
}
