// Stand-in for the Spline package's SplineNode: plain, written from this project's callers.
using UnityEngine;

public class SplineNode : MonoBehaviour
{
    public Transform nodeTransform { get { return transform; } }
}
