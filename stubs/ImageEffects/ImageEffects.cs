// Stand-in for Unity's image effects (Vignetting, TwirlEffect): plain, written from this project's callers.
// Nothing is drawn; they hold their values and Behaviour.enabled.
using UnityEngine;

public class Vignetting : MonoBehaviour { }

public class TwirlEffect : MonoBehaviour
{
    public float angle;
}
