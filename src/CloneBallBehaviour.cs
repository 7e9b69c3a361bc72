/*
 * Gives a cloned ball its own copy of the BallShadow object, places and sizes that shadow under
 * the ball each frame, and launches the ball once when RubberScript's mini timer starts. The ball
 * starts with zero bounciness and becomes fully bouncy at launch. The shadow copy is destroyed
 * together with the ball.
 */
using UnityEngine;

public class CloneBallBehaviour : MonoBehaviour 
{
	private bool m_Done;
	private GameObject m_Shadow;
	private Collider m_FloorCollider;
	public float ForceModifier;
	
	private void Start () 
	{
		m_FloorCollider = GameObject.Find("Floor").GetComponent<Collider>();
		m_Shadow = Instantiate(GameObject.Find("BallShadow"));
		GetComponent<Rigidbody>().GetComponent<Collider>().material.bounciness = 0f;
	}
	
	private void OnDestroy()
	{
		Destroy(m_Shadow);
	}
	
	private void Update()
	{
        RaycastHit hit;
        // A mask value of 1 limits the raycast to layer 0, the Default layer.
        int layerMask = 1;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
			if (hit.collider == m_FloorCollider)
			{
				m_Shadow.GetComponent<Renderer>().enabled = true;
				m_Shadow.transform.position = new Vector3(hit.point.x, m_Shadow.transform.position.y, m_Shadow.transform.position.z);
				// The shadow shrinks as the ball rises: a ball of scale 1 that is 2 units above
				// the floor gives shadow scale 0.5, and any scale below 0.3 hides it.
				m_Shadow.transform.localScale = new Vector3(transform.localScale.x/hit.distance, transform.localScale.x/hit.distance, transform.localScale.x);
					
				if (m_Shadow.transform.localScale.x < 0.3f)
				{
					m_Shadow.GetComponent<Renderer>().enabled = false;
				}
				
				// Below y -4.6 the shadow is forced to a fixed 2 by 2 size.
				if (transform.position.y < -4.6f)
				{
					m_Shadow.transform.localScale = new Vector3(2f, 2f, 1f);
				}
			}
		}
		else
		{
			m_Shadow.GetComponent<Renderer>().enabled = false;
		}
		
		if (RubberScript.MiniTimerStarted && !m_Done)
		{
			transform.GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().GetComponent<Collider>().material.bounciness = 1f;
			// The ball is pushed opposite to RubberScript.Force, scaled by ForceModifier, and spun
			// by a tenth of the force's x. m_Done limits this to one launch.
			GetComponent<Rigidbody>().AddForce(-RubberScript.Force * ForceModifier);
			GetComponent<Rigidbody>().AddTorque(0f, 0f, RubberScript.Force.x/10f);
			m_Done = true;
		}
	}
}
