/*
 * Sets any collider tagged Ball to 0.8 bounciness while it is inside this trigger, and back to 1
 * when it leaves.
 */
using UnityEngine;

public class AntiBounce : MonoBehaviour 
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
		{
			other.material.bounciness = 0.8f;
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Ball")
		{
			other.material.bounciness = 1f;
		}
	}
}
