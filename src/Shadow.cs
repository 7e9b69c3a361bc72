/*
 * Gives its object its own copy of the scene's BallShadow, created in Start and destroyed with the
 * object. Each frame, a downward ray places the copy on the floor under the object and hides it
 * when nothing on the floor is hit.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	private GameObject m_Shadow;
	
	private Collider m_FloorCollider;
		
	// Use this for initialization
	private void Start()
	{
		m_FloorCollider = GameObject.Find("Floor").GetComponent<Collider>();
		
		m_Shadow = Instantiate(GameObject.Find("BallShadow"));
	}
	
	private void OnDestroy()
	{
		Destroy(m_Shadow);
	}
	
	// Update is called once per frame
	private void Update()
	{
		RaycastHit hitInfo;
		const int mask = 1;

		if (Physics.Raycast(transform.position, Vector3.down, out hitInfo, float.PositiveInfinity, mask))
		{
			if(hitInfo.collider == m_FloorCollider)
			{
				m_Shadow.GetComponent<Renderer>().enabled = true;
				m_Shadow.transform.position = new Vector3(hitInfo.point.x, m_Shadow.transform.position.y, m_Shadow.transform.position.z);
				
				// Scale 1 at a height of 2 gives 0.5; below 0.3 the shadow is hidden, and below y
				// -4.6 it is fixed at 2.
				m_Shadow.transform.localScale = new Vector3(transform.localScale.x / hitInfo.distance, transform.localScale.x / hitInfo.distance, transform.localScale.x);
				if(m_Shadow.transform.localScale.x < 0.3f)
					m_Shadow.GetComponent<Renderer>().enabled = false;
				
				if(transform.position.y < -4.6f)
					m_Shadow.transform.localScale = new Vector3(2, 2, 1);
			}
			else
			{
				m_Shadow.GetComponent<Renderer>().enabled = false;
			}
		}
		else
			m_Shadow.GetComponent<Renderer>().enabled = false;
	}
}
