/*
 * Slides the cabinet 0.4 units along world x to open it and back to close it, triggered by
 * OpenFileCabinet and CloseFileCabinet messages. Update counts time from the trigger and waits
 * Delay seconds. It then moves over the second half of Length and snaps to the end position.
 */
using UnityEngine;

public class E1_FileCabinet : MonoBehaviour 
{
	protected enum ModeType
	{
		None = 0,
		Open,
		Close
	}
	
	protected const float Length = 0.25f;
	/// <summary>
	/// Seconds after the message before any movement starts.
	/// </summary>
	protected const float Delay = 1.65f;
	
	private Vector3 ClosedPosition;
	private Vector3 OpenPosition;
	
	protected ModeType Mode = ModeType.None;
	
	protected float fTime;
	
	void Awake()
	{
		 ClosedPosition = transform.position;
		 // Both endpoints come from the position at Awake, so the cabinet must start closed.
		 OpenPosition = transform.position + (new Vector3(0.4f, 0, 0));
	}
	
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.OpenFileCabinet, Open);
		Messenger<bool>.AddListener(MessengerMessageType.CloseFileCabinet, Close);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.OpenFileCabinet, Open);
		Messenger<bool>.RemoveListener(MessengerMessageType.CloseFileCabinet, Close);
	}
	
	void Open(bool b)
	{
		Mode = ModeType.Open;
		// A new message restarts the timer even mid-move, and the move starts from the fixed
		// endpoint rather than the current position.
		fTime = 0.0f;
	}
	
	void Close(bool b)
	{
		Mode = ModeType.Close;
		fTime = 0.0f; 
	}
	
	void Update()
	{
		if(Mode != ModeType.None)
		{
			fTime += Time.deltaTime;
			
			float SplineTime = Mathf.Max(0.0f, fTime - Delay);
			if(SplineTime > Length)
			{
				SplineTime = Length;
				this.Finish();
			}
			else
			{
				// Holds still for the first half of Length, then runs from 0 to 1. Example: fTime
				// 1.8 gives SplineTime 0.15 and NormalT (0.15 − 0.125) / 0.125 = 0.2; movement
				// ends after 1.9 seconds.
				float NormalT = Mathf.Max(0.0f, SplineTime - Length / 2.0f) / (Length / 2.0f);				
				UpdatePosition(NormalT);
			}
		}
	}
	
	void UpdatePosition(float Tween)
	{
		if(Mode == ModeType.Open)
		{
			transform.position = Vector3.Lerp(ClosedPosition, OpenPosition, Tween);
		}
		
		if(Mode == ModeType.Close)
		{
			transform.position = Vector3.Lerp(OpenPosition, ClosedPosition, Tween);	
		}
	}
	
	void Finish()
	{
		if(Mode == ModeType.Open)
		{
			transform.position = OpenPosition;
		}
		
		if(Mode == ModeType.Close)
		{
			transform.position = ClosedPosition;	
		}
		
		// Resetting the mode stops Update from advancing.
		Mode = ModeType.None;
	}
}
