/*
 * Plays a WAV file from the streaming-assets folder once, on the first P press: Update starts the
 * load through GetClip, then polls the clip each frame and gives it to Source when ready. Neither
 * flag is ever cleared, so later presses do nothing.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour
{
    public AudioSource Source = null;
    public string Filename = string.Empty;
    bool bStreaming;
    bool bPlaying = false;
    float fTime;

    private WWW Stream;
    private AudioClip Clip;

    void GetClip()
    {
        Clip = Stream.GetAudioClip(true, true, AudioType.WAV);
        bStreaming = true;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Started");
    }

    // Update is called once per frame
    void Update()
    {
        if (!bStreaming &&!bPlaying && Input.GetKeyDown(KeyCode.P))
        {
            string rel = Application.streamingAssetsPath + "/" + Filename;
            Stream = new WWW("file://" + rel);
            GetClip();
        }

        // Clip only exists once bStreaming is set, so testing bStreaming first keeps isReadyToPlay
        // from being read on a null Clip.
        if (bStreaming && !bPlaying && Clip.isReadyToPlay)
        {
            bPlaying = true;
            Source.clip = Clip;
            Source.Play();
        }
    }
}
