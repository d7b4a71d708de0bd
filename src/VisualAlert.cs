/*
 * Plays a four-stage alert animation on one icon and one label, driven by a caller that sets the
 * poses, calls Begin and then calls Update every frame. Elapsed time that runs past a stage's
 * length is carried into the next stage. After the last stage it broadcasts HideVisualAlert.
 */
using UnityEngine;

public class VisualAlert 
{
	public UISprite Icon;
	public UILabel Label;
	
	public Vector3 IconStartPosition;
	public Vector3 IconEndPosition;
	public Vector3 IconStartScale;
	public Vector3 IconEndScale;
	
	public Vector3 LabelStartScale;
	public Vector3 LabelEndScale;
	
	/// <summary>
	/// Stage lengths in seconds: grow (1), hold (3), fly icon to its end position (1), shrink back
	/// (1).
	/// </summary>
	private float[] Durations = new float[]{1.0f, 3.0f, 1.0f, 1.0f};
	private float StageTime = 0;
	private int Stage;
	
	public VisualAlert()
	{
	}

	public void Begin()
	{
		NGUITools.SetActive(Icon.gameObject, true);
		NGUITools.SetActive(Label.gameObject, true);
		StageTime = 0;
		Stage = 0;
		BeginStage();
	}
	
	/// <summary>
	/// Snaps each stage's end values, so a frame that jumps past the stage's end still leaves the
	/// final pose.
	/// </summary>
	protected void EndStage()
	{
		switch(Stage)
		{
		case 0:
			Label.transform.localScale = LabelEndScale;
			Icon.transform.localScale = IconEndScale;
			break;
		case 1:
			break;
		case 2:
			Icon.transform.localPosition = IconEndPosition;
			break;
		case 3:
			NGUITools.SetActive(Icon.gameObject, false);
			NGUITools.SetActive(Label.gameObject, false);
			break;
		}
	}
	
	protected void BeginStage()
	{
		switch(Stage)
		{
		case 0:
			Label.transform.localScale = LabelStartScale;
			Icon.transform.localPosition = IconStartPosition;
			Icon.transform.localScale = IconStartScale;
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	
	public void Update()
	{
		StageTime += Time.deltaTime;
		// Overflow is carried into the next stage: StageTime 1.02 at the end of stage 0 becomes
		// 0.02 into stage 1.
		if(StageTime > Durations[Stage])
		{
			EndStage();
			StageTime -= Durations[Stage];
			Stage++;
			if(Stage < 4)
			{
				BeginStage();
			}
			else
			{
				Messenger<bool>.Broadcast(MessengerMessageType.HideVisualAlert, true);
				return;//DoneEarly
			}
		}
		// Fraction through the current stage, from 0 to about 1, used as the lerp factor.
		float perc = StageTime/Durations[Stage];
		switch(Stage)
		{
		case 0:
			Icon.transform.localScale = Vector3.Lerp(IconStartScale, IconEndScale, perc);
			Label.transform.localScale = Vector3.Lerp(LabelStartScale, LabelEndScale, perc);
			break;
		case 1:
			break;
		case 2:
			Icon.transform.localPosition = Vector3.Lerp(IconStartPosition, IconEndPosition, perc);
			break;
		case 3:
			// Runs the grow in reverse, back to the start scale.
			Icon.transform.localScale = Vector3.Lerp(IconEndScale, IconStartScale, perc);
			Label.transform.localScale = Vector3.Lerp(LabelEndScale, LabelStartScale, perc);
			break;
		}
	}

	public void Stop() {
		NGUITools.SetActive(Icon.gameObject, false);
		NGUITools.SetActive(Label.gameObject, false);
	}
}
