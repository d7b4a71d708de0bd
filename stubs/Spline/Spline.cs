// Stand-in for the Spline package's Spline: plain, written from this project's callers.
// The path runs straight from node to node (the SplineNode children, in order); parameters 0..1 are by length.
using UnityEngine;

public class Spline : MonoBehaviour
{
    public SplineNode[] splineNodes { get { return GetComponentsInChildren<SplineNode>(); } }

    public float Length
    {
        get
        {
            SplineNode[] nodes = splineNodes;
            float length = 0;
            for (int i = 1; i < nodes.Length; i++)
                length += Vector3.Distance(nodes[i - 1].nodeTransform.position, nodes[i].nodeTransform.position);
            return length;
        }
    }

    public float ConvertDistanceToNormalizedParameter(float distance)
    {
        float length = Length;
        return length > 0 ? Mathf.Min(Mathf.Max(distance / length, 0), 1) : 0;
    }

    public Vector3 GetPositionOnSpline(float param)
    {
        Vector3 from, to;
        float t = FindSegment(param, out from, out to);
        return Vector3.Lerp(from, to, t);
    }

    public Quaternion GetOrientationOnSpline(float param)
    {
        Vector3 from, to;
        FindSegment(param, out from, out to);
        return Vector3.Distance(from, to) > 0 ? Quaternion.LookRotation(to - from) : Quaternion.identity;
    }

    // Finds the segment holding the point at param * Length; returns how far along that segment it is (0..1).
    float FindSegment(float param, out Vector3 from, out Vector3 to)
    {
        SplineNode[] nodes = splineNodes;
        from = to = nodes[0].nodeTransform.position;
        float left = Mathf.Min(Mathf.Max(param, 0), 1) * Length;
        for (int i = 1; i < nodes.Length; i++)
        {
            from = nodes[i - 1].nodeTransform.position;
            to = nodes[i].nodeTransform.position;
            float segment = Vector3.Distance(from, to);
            if (left <= segment || i == nodes.Length - 1)
                return segment > 0 ? Mathf.Min(left / segment, 1) : 0;
            left -= segment;
        }
        return 0;
    }
}
