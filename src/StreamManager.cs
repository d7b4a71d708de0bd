using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Streaming Audio and Animation in Unity is not fun.
// I've managed to get a hack to work - Using WWW to load the file from "file://wherever"
public class StreamManager : MonoBehaviour 
{
    protected static StreamManager Instance;
    protected List<StreamingObject> StreamList;
    protected List<StreamingObject> FinishedList;

    public static StreamManager GetInstance()
    {
        return Instance;
    }

    void Awake()
    {
        StreamList = new List<StreamingObject>();
        FinishedList = new List<StreamingObject>();
        
        Instance = this;
        StartCoroutine(MyUpdate());
    }

    public void StreamAudio(string Path, PublicConstants.AudioStreamCallback CB)
    {
        StreamingAudio SA = new StreamingAudio();
        SA.Finished = CB;
        string FN = Application.streamingAssetsPath + "/" + Path + ".wav";
        // The WAV file is preferred. When it is missing, the request goes to the same path with
        // .ogg instead, and bUsingOgg tells GetAsset which audio type to decode.
        if(!System.IO.File.Exists(FN))
        {
            SA.bUsingOgg = true;
            FN = Application.streamingAssetsPath + "/" + Path + ".ogg";
        }
        SA.Loader = new WWW("file://" + FN);
        StreamList.Add(SA);
    }

    public void StreamAnimation(string Path, PublicConstants.AnimationStreamCallback CB)
    {

        StreamingAnimation SA = new StreamingAnimation();
        SA.Finished = CB;
        string FN = Application.streamingAssetsPath + "/" + Path + ".unity3d";
        SA.Loader = new WWW("file://" + FN);

        StreamList.Add(SA);
    }

    IEnumerator MyUpdate()
    {
        while (true)
        {
            // Update Streaming Objects
            if (StreamList.Count > 0)
            {
                foreach (StreamingObject SO in StreamList)
                {
                    if (SO.Loader.isDone)
                    {
                        // We finished! Hashoah! 'Tis done!
                        if (SO is StreamingAnimation)
                        {
                            Object O = SO.GetAsset();
                            // The bundle's main asset is instantiated and given the original's
                            // name, since a clone's name differs. FinishCallback then unloads the
                            // bundle together with its loaded objects, so this copy is what the
                            // caller keeps.
                            AnimationClip Clip = Instantiate(O) as AnimationClip;
                            Clip.name = O.name;
                            SO.FinishCallback(Clip);
                        }
                        else if (SO is StreamingAudio)
                        {
                            AudioClip Clip = SO.GetAsset() as AudioClip;
                            SO.FinishCallback(Clip);
                        }
                        else
                        {
                            Debug.LogError("Streaming something which is neither an Animation or Audio!");
                        }
                        FinishedList.Add(SO);
                    }
                    else if (SO.Loader.error != null)
                    {
                        // Somethings wrong! D:
                        Debug.LogError("Error loading StreamingAsset:" + SO.Loader.error);
                    }
                }
            }
            // Clear up finished objects
            if (FinishedList.Count > 0)
            {
                foreach (StreamingObject SO in FinishedList)
                {
                    StreamList.Remove(SO);
                }
            }
            FinishedList.Clear();
            // Polling roughly ten times a second means a finished load can wait up to 0.1 s before
            // its callback runs.
            yield return new WaitForSeconds(0.1f);
        }
    }
}
