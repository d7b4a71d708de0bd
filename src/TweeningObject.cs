/*
 * Pairs a game object with a scale vector, for use by tweening code.
 */
using UnityEngine;

public class TweeningObject
{
	public GameObject Obj;
	public Vector3 Scale;
}
