/*
 * Scene-wide registry of named points and splines, reached through a static instance set in Awake,
 * so the last PointManager to wake replaces any earlier one.
 */
using UnityEngine;

public class PointManager : MonoBehaviour
{

    protected static PointManager Instance;

    public Transform[] Points;
    public Spline[] Splines;

    public static PointManager GetInstance()
    {
        if (Instance == null)
        {
            Debug.Log("**WARNING** No instance of PointManager exists");
        }
        return Instance;
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Linear search by GameObject name that returns the first match; unlike FindPoint it returns
    /// null without a warning.
    /// </summary>
    public Spline GetSpline(string Name)
    {
        for (int i = 0; i < Splines.Length; i++)
        {
            if (Splines[i].gameObject.name == Name)
            {
                return Splines[i];
            }
        }

        return null;
    }

    public Transform FindPoint(string Name)
    {
        for (int i = 0; i < Points.Length; i++)
        {
            if (Points[i].gameObject.name == Name)
            {
                return Points[i];
            }
        }

        Debug.LogWarning("**WARNING** Could not find point named: " + Name);
        return null;
    }

    /// <summary>
    /// Finds the spline by name and returns the transform of its node at NodeIndex, which must be a
    /// valid index into that spline's splineNodes.
    /// </summary>
    public Transform FindPoint(string Name, int NodeIndex)
    {
        for (int i = 0; i < Splines.Length; i++)
        {
            if (Splines[i].gameObject.name == Name)
            {
                return Splines[i].splineNodes[NodeIndex].nodeTransform;
            }
        }

        Debug.LogWarning("**WARNING** Could not find point named: " + Name);
        return null;
    }
}
