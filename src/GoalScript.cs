using UnityEngine;

/// <summary>
/// Sits on a level's basket trigger. A launched ball that enters it scores, once per shot; Goal
/// stays set until TigerManager.ReloadBall clears it for the next shot.
/// </summary>
public class GoalScript : MonoBehaviour
{
	public static bool Goal;

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball" && RubberScript.Launched && !Goal)
		{
			Goal = true;
			AudioManager.Instance.Play(AudioManager.GameAudio.EnterBasket, 1f);
			HUDManager.Instance.HandleGoal();
		}
	}
}
