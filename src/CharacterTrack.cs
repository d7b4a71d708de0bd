/*
 * Same data as BackgroundTrack, plus the character this track belongs to.
 */
using UnityEngine;

public class CharacterTrack : MonoBehaviour 
{
    public PublicConstants.Character Char;
    public AudioSource Source;
    public int LoopPoint;
    public int EndPoint;
}
