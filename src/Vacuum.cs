using UnityEngine;

/// <summary>
/// Once the ball has landed and no transition is running, pushes TigerManager's ball with Force on
/// each physics step while a Ball-tagged collider stays inside, and sets that collider's bounciness
/// to Bounciness. On exit, after TransitionManager reports that the level has landed, bounciness
/// and mass return to 1.
/// </summary>
public class Vacuum : MonoBehaviour 
{
	public Vector2 Force;
	private Rigidbody m_Body;
	public float Bounciness;

	private void Start () 
	{
		m_Body = TigerManager.Instance.Ball.GetComponent<Rigidbody>();
		m_Body.mass = 1f;
	}

    private void OnTriggerStay(Collider other)
    {
        if (TransitionManager.Instance.CurrentState != TransitionManager.State.Idle || RubberScript.Landed == false)
        {
            return;
        }

        if (other.tag == "Ball")
		{
			other.material.bounciness = Bounciness;
			m_Body.AddForce(Force);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (TransitionManager.Instance.LevelLanded)
		{
			if (other.tag == "Ball")
			{
				other.material.bounciness = 1f;
				m_Body.mass = 1f;
			}
		}
	}
}
