/*
 * Runs a callback once after delay seconds via a coroutine, then destroys its own GameObject, so
 * callers give each call a new object.
 */
using UnityEngine;
using System.Collections;

public class PEDelay :  MonoBehaviour
{
	public delegate void DelayFunc();

	public DelayFunc  delayFunc = null;

	
	public void showPE(float delay ,DelayFunc df)
	{
		delayFunc = df;

		StartCoroutine(show(delay));
	}
	
	private IEnumerator show(float delay)
	{
		yield return new WaitForSeconds(delay);


		if(delayFunc!=null)
		{
			delayFunc();
		}


		Destroy(gameObject);
	}
}
