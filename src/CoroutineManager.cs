/*
 * Runs a parameterless callback after a delay in seconds. The most recently awakened instance is
 * kept statically, so code without its own MonoBehaviour can start the coroutine through
 * GetInstance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
	protected static CoroutineManager Instance;

	public void Awake()
	{
		CoroutineManager.Instance = this;
	}

	public static CoroutineManager GetInstance()
	{
		return CoroutineManager.Instance;
	}

	public void DoCoroutine(CoroutineManager.SimpleCoroutineCallback CB, float WaitDuration)
	{
		base.StartCoroutine(this.DoSimple(WaitDuration, CB));
	}

	private IEnumerator DoSimple(float WaitDuration, CoroutineManager.SimpleCoroutineCallback CB)
	{
		// WaitForSeconds counts scaled game time, so a lowered timescale lengthens the delay.
		yield return new WaitForSeconds(WaitDuration);
		CB();
	}

	public delegate void BoolCoroutineCallback(bool b);

	public delegate void IntCoroutineCallback(int i);

	public delegate void SimpleCoroutineCallback();

	public delegate void StringCoroutineCallback(string s);
}
