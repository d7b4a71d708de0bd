/*
 * Music track data: an AudioSource plus loop and end points, in samples.
 */
using UnityEngine;

public class BackgroundTrack : MonoBehaviour 
{
    public AudioSource Source;
    public int LoopPoint;
    public int EndPoint;
}
