/*
 * Makes a map cloud drift back and forth from its starting spot using iTween. Awake builds the
 * tween settings once, OnEnable starts the drift after a random delay, and OnDisable stops it and
 * puts the cloud back where it started.
 */
using UnityEngine;
using System.Collections;

public class MapCloud : MonoBehaviour 
{
    public enum OrientationType
    {
        TopLeft,
        TopMiddle,
        TopRight,
        MiddleLeft,
        MiddleCentre,
        MiddleRight,
        BottomLeft,
        BottomMiddle,
        BottomRight
    }

    protected Hashtable Hashtable;

    public OrientationType Orientation;
    public Vector3 Amount;

    public float Time;
    public iTween.EaseType EaseType;

    protected Vector3 OriginalPosition;

	public void Awake() 
    {
        // Amount is divided by the local scale because the move runs in Self space; for example
        // Amount.x 10 with scale.x 2 gives 5. Depth never moves.
        Vector3 Scaled = new Vector3();
        Scaled.x = Amount.x / transform.localScale.x;
        Scaled.y = Amount.y / transform.localScale.y;
        Scaled.z = 0;

        // Captured before any tween runs, so every restart and every disable returns the cloud to
        // this spot.
        OriginalPosition = transform.localPosition;
        Hashtable = new Hashtable();
        Hashtable.Add("amount", Scaled);
        Hashtable.Add("time", Time);
        Hashtable.Add("easetype", EaseType);
        Hashtable.Add("space", Space.Self);
        Hashtable.Add("looptype", iTween.LoopType.pingPong);
	}

    public void OnEnable()
    {
        // A random delay of up to five seconds keeps clouds from moving in step with each other.
        StartCoroutine(AndSoItBegins(Random.RandomRange(0.0f,5.0f)));
    }

    IEnumerator AndSoItBegins(float F)
    {
        yield return new WaitForSeconds(F);
        transform.localPosition = OriginalPosition;
        iTween.MoveBy(gameObject, Hashtable);
    }

    public void OnDisable()
    {
        iTween.Stop(gameObject);
        transform.localPosition = OriginalPosition;
        StopAllCoroutines();
    }
}
