/*
 * On start, runs a coroutine that prints Time.time four times, waiting one second between prints.
 */
using UnityEngine;
using System.Collections;

public class IAPHandler : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(PrintTime());
	}

	private IEnumerator PrintTime()
	{
		print( Time.time );
		yield return new WaitForSeconds(1);
		print( Time.time );
		yield return new WaitForSeconds(1);
		print( Time.time );
		yield return new WaitForSeconds(1);
		print( Time.time );
	}
}
