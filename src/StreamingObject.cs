/*
 * Pairs one pending WWW load with how to extract its asset and whom to tell. StreamManager calls
 * GetAsset and passes the result to FinishCallback. StreamingAnimation depends on that order,
 * because GetAsset sets the Bundle that FinishCallback unloads.
 */
using UnityEngine;

public abstract class StreamingObject
{
    public WWW Loader;

    public abstract Object GetAsset();
    public abstract void FinishCallback(Object O);
}

public class StreamingAnimation : StreamingObject
{
    public PublicConstants.AnimationStreamCallback Finished;
    public AssetBundle Bundle;

    public override Object GetAsset()
    {
        Bundle = Loader.assetBundle;
        return Bundle.mainAsset;
    }

    public override void FinishCallback(Object O)
    {
        Bundle.Unload(true);
        Finished((AnimationClip)O);
    }
}

public class StreamingAudio : StreamingObject
{
    public PublicConstants.AudioStreamCallback Finished;
    public AudioClip Clip;
    public bool bUsingOgg = false;

    public override Object GetAsset()
    {
        // StreamManager sets the flag when no .wav file exists for the path.
        if (bUsingOgg)
            return Loader.GetAudioClip(false, false, AudioType.OGGVORBIS);
        return Loader.GetAudioClip(false, false, AudioType.WAV);
    }

    public override void FinishCallback(Object O)
    {
        Finished((AudioClip)O);
    }
}
