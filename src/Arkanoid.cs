/*
 * Sets the parent's Move speed to 0.5 on wake, and keeps the ball's x lined up with the parent
 * while any collider stays in this trigger before launch.
 */
using UnityEngine;

public class Arkanoid : MonoBehaviour
{
	private void Awake() 
	{
		transform.parent.GetComponent<Move>().Speed = 0.5f;
	}
	
	private void OnTriggerStay(Collider other)
	{
        // Follows only in the main game state, with no transition running, and before RubberScript
        // reports either its mini timer or a launch.
        if (GameManager.CurrentGameState == GameManager.GameState.MainGame && !RubberScript.MiniTimerStarted && !RubberScript.Launched && TransitionManager.Instance.CurrentState == TransitionManager.State.Idle)
        {
			TigerManager.Instance.Ball.transform.position = new Vector3(transform.parent.transform.position.x, TigerManager.Instance.Ball.transform.position.y, TigerManager.Instance.Ball.transform.position.z);
		}
	}
}
