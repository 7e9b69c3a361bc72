/*
 * After landing, each time the ball enters, it shrinks by a factor of 1.25 and the time scale
 * rises by 0.05.
 */
using UnityEngine;

public class Shrink : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (RubberScript.Landed)
		{
			if (other.tag == "Ball")
			{
                TigerManager.Instance.Ball.transform.localScale /= (1.25f);
                Time.timeScale += 0.05f;
			}
		}
	}
}
