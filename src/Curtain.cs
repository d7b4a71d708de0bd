/*
 * Animates a curtain by scaling a chain of bones between their starting scales and a flattened
 * open scale, one bone at a time. Awake records both scale sets and the time share per bone.
 * Update_Time maps an elapsed time to a pose, opening from the far end of the chain and closing
 * from the near end. Time comes either from Update, after Open or Close start an automatic run, or
 * from a caller through SetTime after SetOpening or SetClosing. Scene setup snaps the curtain open
 * when the save flag says so.
 */
using UnityEngine;

public class Curtain : MonoBehaviour 
{
	public Transform[] Bones;
    protected Vector3[] Scales;    
    protected Vector3[] OpenScales;
	
	protected bool bOpening = false;
	protected bool bClosing = false;
	
	protected bool bAutoUpdate = false;
	
	public float TotalTime;
	/// <summary>
	/// Seconds each animated bone takes. Only Bones.Length - 1 bones animate, so at least two bones
	/// are needed.
	/// </summary>
	protected float TimePerBone;
    public int AxisChange = 3;

    public AudioSource SoundEffect;
	
	protected float fTime = 0.0f;
    protected bool bAwoken = false;

    public void Awake()
    {
        // Guarded so the scales are captured only once, even if Awake is also called by hand.
        if (!bAwoken)
        {
            // Example: 5 bones and a TotalTime of 2 give 0.5 seconds per bone.
            TimePerBone = TotalTime / (Bones.Length - 1);

            Scales = new Vector3[Bones.Length];
            OpenScales = new Vector3[Bones.Length];
            for (int i = 0; i < Bones.Length; ++i)
            {
                Scales[i] = Bones[i].localScale;

                // for horizontal axis
                if(i < AxisChange)
                    OpenScales[i] = new Vector3(0.010f, 1.0f, 1.0f);

                // for vertical axis 
                else
                    OpenScales[i] = new Vector3(0.010f, 1.0f, 1.0f);
            }
            bAwoken = true;
        }
    }
	
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
	}
	
	private void SetupScene(bool b)
	{
		SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
		if(CurrentData.GetFlag(PublicConstants.EpisodeFlag.E1_HospitalCurtainOpen))
		{
			SetOpen();
		}
	}
	
	/// <summary>
	/// Drives the pose directly; pair it with SetOpening or SetClosing, which leave automatic
	/// updating off.
	/// </summary>
	public void SetTime(float T)
	{
		Update_Time(T);
	}
	
	/// <summary>
	/// Snaps every bone, including the last, to its open scale without animating.
	/// </summary>
	public void SetOpen()
	{
		for (int i = 0; i < Bones.Length; ++i)
        {
            Bones[i].localScale = OpenScales[i];
        }
	}
	
	public void SetOpening()
	{
        AudioManager.GetInstance().PlayEffect(SoundEffect, 0.25f);

	    bOpening = true;
	    bClosing = false;
	    bAutoUpdate = false;
	}
	
	public void SetClosing()
	{
        bClosing = true;
		bOpening = false;
		bAutoUpdate = false;
	}
	
	// the only one we need to do!
	protected void Update_Time(float fNewTime)
	{
		fTime = fNewTime;
		
		if (bOpening)
        {
            if (fTime <= this.TotalTime)
            {
                // handle for variable top bones (for horz)
                int CurrentBone = Mathf.Min(Mathf.FloorToInt(fTime / TimePerBone), Bones.Length - 2);

                // inverse because reverse order
                int CurrentBoneI = (Bones.Length - 2) - CurrentBone;

                // Example with 5 bones at 0.5 seconds per bone: at t = 0.7, CurrentBone is 1 and
                // CurrentBoneI is 2, so that bone is 40% open and bone 3 is forced fully open. The
                // Min clamp keeps indices below Bones.Length - 1.
                float BoneTime = fTime - (CurrentBone * TimePerBone);
                Bones[CurrentBoneI].localScale = Vector3.Lerp(Scales[CurrentBoneI], OpenScales[CurrentBoneI], BoneTime / TimePerBone);

                // handle the rest of the bones	
                for (int i = Bones.Length - 2; i > CurrentBoneI; --i)
                {
                    Bones[i].localScale = OpenScales[i];
                }
            }
            else
            {
                // done opening
                bOpening = false;
            }
		}
		else
		{
			// Runs for any state other than opening, so SetTime with neither flag set poses the
			// curtain as closing. Here bones close in forward order, and bones before the current
			// one are forced back to their starting scale. Example at t = 0.7 with 0.5 seconds per
			// bone: bone 1 is 40% closed and bone 0 is fully closed.
			if(fTime <= this.TotalTime)
			{
				// handle for variable top bones (for horz)
				int CurrentBone = Mathf.Min(Mathf.FloorToInt(fTime / TimePerBone), Bones.Length - 2);
                int CurrentBoneI = CurrentBone;
                float BoneTime = fTime - (CurrentBone * TimePerBone);
                Bones[CurrentBoneI].localScale = Vector3.Lerp(OpenScales[CurrentBoneI], Scales[CurrentBoneI], BoneTime / TimePerBone);
				
				// handle the rest of the bones	
				for(int i = 0; i < CurrentBoneI; ++i)
				{
					Bones[i].localScale = Scales[i];
				}				
			}
			else
			{
				// done closing
				bClosing = false;
			}
		}
	}

	public void Update()
    {
        // The arrow keys start an automatic open or close. Time advances on its own only while
        // bAutoUpdate is set.
        if(Input.GetKeyDown(KeyCode.LeftArrow))
            Open();
        if(Input.GetKeyDown(KeyCode.RightArrow))
            Close();

        if (this.bAutoUpdate)
		{
			if(bOpening || bClosing) 
			{
				// Once time passes TotalTime, Update_Time clears the flag, which ends the run.
				Update_Time(fTime + Time.deltaTime);
			}
		}
	}

    private void Open()
    {
        // Restarts time at zero and plays the curtain sound through the AudioManager at base
        // volume 0.25.
        AudioManager.GetInstance().PlayEffect(SoundEffect, 0.25f);
        bOpening = true;
        bAutoUpdate = true;
        fTime = 0.0f;
        if (bClosing)
            bClosing = false;        		
    }
    private void Close()
    {
        AudioManager.GetInstance().PlayEffect(SoundEffect, 0.25f);
        bClosing = true;
        bAutoUpdate = true;
        fTime = 0.0f;
        if (bOpening)
            bOpening = false;        		
    }
}
