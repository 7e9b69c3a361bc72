/*
 * Replaces global physics gravity with Grav, with z set to zero, when this object starts.
 */
using UnityEngine;

public class Gravity : MonoBehaviour 
{
	public Vector2 Grav;
	public float range = 10f;
		
	void Start () 
	{
        Physics.gravity = Grav;
	}
}
