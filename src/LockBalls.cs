/*
 * Freezes the ball's x movement until RubberScript's mini timer starts, then switches the
 * constraint to z once.
 */
using UnityEngine;

public class LockBalls : MonoBehaviour 
{
	private bool m_Done;
	
	private void Start () 
	{
		transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
		// Assignment replaces the earlier value rather than combining with it, so only
		// FreezePositionX holds after Start.
		transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
	}
	
	private void Update () 
	{
		// Runs once; after this the ball can move in x and y.
		if (RubberScript.MiniTimerStarted && !m_Done)
		{
			m_Done = true;
			transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
		}
	}
}
