/*
 * Scrolls the attached credits object upward at ScrollSpeed local units per second, jumps back to
 * its starting position once it passes LoopPosition, and loads the Menu scene on any touch.
 */
using UnityEngine;

public class ScrollCredits : MonoBehaviour
{
	public float LoopPosition;	// Position to reset creditsp panel too
	public float ScrollSpeed = 0.1f;
	protected Vector3 StartPosition;
	public float SPos;

	void Awake()
	{
		StartPosition = transform.localPosition;
	}

	void Update()
	{
		Vector3 NewLocation = transform.localPosition;
		NewLocation.y += ScrollSpeed * Time.deltaTime;
		SPos = NewLocation.y;
		// Checked after moving, so the frame that overshoots is put back at the start; SPos keeps
		// the unreset y.
		if ( NewLocation.y > LoopPosition )
				NewLocation = StartPosition;

		transform.localPosition = NewLocation;

		if ( CrossPlatformInput.GetTouchCount() > 0)
			{
				Application.LoadLevel("Menu");
			}
	}
}
