using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Catmull-Rom splines are Hermite curves with special tangent values.
/// Hermite curve formula:
/// 
/// p(t) = (2 * t^3 - 3t^2 + 1) * p0
///      + (t^3 - 2 * t^2 + t) * m0
///      + (-2 * t^3 + 3 * t^2) * p1
///      + (t^3 - t^2) * m1
/// 
/// Tangent M[k] = (P[k+1] - P[k-1]) / 2
/// 
/// </summary>

[System.Serializable]
public class CRSpline
{
	public Vector3[] pts;
	public float[] lengths;
	private float magnitude;
	
	// So I define my splines by their length from zero to one
	// This implies that all velocities and accelerations have to be 
	// normalized by this length
	
	// Could this just be me being silly? Probably.
	// I doubt this is how most people do it.
	
	public CRSpline(params Vector3[] p)
    {
        List<Vector3> nodes = new List<Vector3>(p);

        nodes.Insert(0, ExtrapolatePoint(nodes[1], nodes[0]));
        nodes.Add(ExtrapolatePoint(nodes[nodes.Count - 2], nodes[nodes.Count - 1]));

        pts = nodes.ToArray();

        CalculateMagnitude();
    }
	
	Vector3 ExtrapolatePoint(Vector3 P1, Vector3 P2)
	{
		return new Vector3(P2.x+(P2.x-P1.x), P2.y+(P2.y-P1.y), P2.z+(P2.z-P1.z));	
	}
	
	private void CalculateMagnitude()
	{
		lengths = new float[pts.Length];
		
		magnitude = 0.0f;
		
		for(int i = 1; i < pts.Length-2; i++)
		{
			lengths[i] = (pts[i+1]-pts[i]).magnitude;
						
			magnitude += lengths[i];	
		}
	}
	
	public float GetMagnitude()
	{
		return magnitude;
	}
	
	public Vector3 GetStartPosition()
	{
		return pts[1];
	}
	
	public Vector3 GetEndPosition()
	{
		return pts[pts.Length-2];
	}
	
	public Vector3 GetEndDirection()
	{
		return (pts[pts.Length-1]-pts[pts.Length-2]);
	}
	
	public Quaternion GetEndOrientation()
	{
			Vector3 End = GetEndDirection();
			End.y = 0.0f;
			
			End = End.normalized;
			return Quaternion.LookRotation(End);	
			
	}
	
    /// <summary>
    /// Interp the Catmull-Rom spline.
    /// </summary>
    /// <param name="t">The current time.</param>
    /// <returns>Position</returns>
    public Vector3 Interp(float t)
    {
		float Z = magnitude*t; // Get the corresponding Z value
		
		// Now seach for the correct now
		
		bool bSearch = false;
		
		int i = 1;
		
		while(!bSearch)
		{
			if(Z <= lengths[i] || i >= pts.Length-3)
				bSearch = true;
			else
			{
				Z -= lengths[i];
				i++;	
			}	
		}
		
		float t2 = Z/lengths[i];
		
		// And from here it's exactly the same as before
		
		Vector3 a = pts[i-1];
		Vector3 b = pts[i];
		
		Vector3 c = pts[i+1];
		Vector3 d = pts[i+2];
		
		float t3 = t2 * t2;
		float t4 = t3 * t2;
		
		float v0 = 0.5f * (-t4 + 2.0f * t3 - t2);
		float v1 = 0.5f * (3.0f * t4 - 5.0f * t3 + 2.0f);
		float v2 = 0.5f * (-3.0f * t4 + 4.0f * t3 + t2);
		float v3 = 0.5f * (t4 - t3);
		
		return a * v0 + b * v1 + c * v2 + d * v3;
    }

    /// <summary>
    /// The velocity (derivative) of the Interp function
	/// This isn't normalized - that's for the consumer to do
    /// </summary>

    public Vector3 Velocity(float t)
    {
        int numSections = pts.Length - 3;
        int tSec = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - tSec;

        Vector3 a = pts[tSec + 0];
        Vector3 b = pts[tSec + 1];
        Vector3 c = pts[tSec + 2];
        Vector3 d = pts[tSec + 3];

        return 1.5f * (-a + 3.0f * b - 3.0f * c + d) * (u * u)
                    + (2.0f * a - 5.0f * b + 4.0f * c - d) * u
                    + 0.5f * c - 0.5f * a;
    }

    public void GizmoDraw(float t)
    {
        Gizmos.color = Color.white;
        Vector3 prev = Interp(0);
        for (int i = 1; i <= 20; i++)
        {
            float r = i / 20.0f;
            Vector3 pos = Interp(r);
            Gizmos.DrawLine(pos, prev);
            prev = pos;
        }

        Gizmos.color = Color.blue;
        Vector3 pos2 = Interp(t);
        Gizmos.DrawLine(pos2, pos2 + Velocity(t));
    }
}
