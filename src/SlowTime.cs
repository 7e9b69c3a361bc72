/*
 * While any collider stays in the trigger, slows time, weakens gravity and damps the ball's
 * velocity. On exit it resets time scale, gravity and the ball's bounciness.
 */
using UnityEngine;

public class SlowTime : MonoBehaviour 
{
	private void OnTriggerStay(Collider other)
	{
		// Time slows by 0.02 per physics step but speeds back up with the ball's distance from the
		// origin. At x 3 and y 1 the net change is +0.02, and the result is capped at 1.
		if (Time.timeScale > 0.1f && !TigerManager.Instance.Paused && !TigerManager.Instance.GameOver && TransitionManager.Instance.CurrentState == TransitionManager.State.Idle)
		{
			Time.timeScale -= 0.02f;
			Time.timeScale += Mathf.Abs(TigerManager.Instance.Ball.transform.position.x*0.01f);
			Time.timeScale += Mathf.Abs(TigerManager.Instance.Ball.transform.position.y*0.01f);
			
			// Gravity's y rises by 0.75 per step toward zero and never turns positive.
			Physics.gravity = new Vector3(Physics.gravity.x, Mathf.Min(0, Physics.gravity.y + 0.75f));
			Time.timeScale = Mathf.Min(1f, Time.timeScale);
			
			if (!TigerManager.Instance.Ball.GetComponent<Rigidbody>().isKinematic)
			{
				// Velocity shrinks by 2.7% per call, and its z becomes zero.
				TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity = new Vector3(TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity.x*0.973f, TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity.y*0.973f);
			}
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
        TigerManager.Instance.Ball.GetComponent<Collider>().material.bounciness = 1;
		Time.timeScale = 1f;
        // Exit sets a fixed gravity of -40, whatever value Gravity set at start.
        Physics.gravity = new Vector3(0, -40f);
	}
}
