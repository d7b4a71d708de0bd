/*
 * Moves the object at constant Speed from From toward To, jumping back to From once within Speed
 * units of To.
 */
using UnityEngine;

public class CloudScroller : MonoBehaviour
{
	public Vector3 From;
	public Vector3 To;
	public float Speed;
	
	protected Vector3 Direction;

    void Awake()
	{
		Direction = (To - From).normalized * Speed;
		transform.position = From;
	}

    void Update()
	{
		if((To - transform.position).magnitude <= Speed)
		{
			transform.position = From;
		}
		transform.position += Direction * Time.deltaTime;
	}
}
