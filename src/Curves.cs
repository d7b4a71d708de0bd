/*
 * Quadratic and cubic Bezier curves, each of which returns a point and a tangent for a parameter t
 * from 0 to 1 and draws itself with Gizmos.
 */
using System;
using UnityEngine;

/// <summary>
/// 2D/3D Quadratic Bezier curve.
/// </summary>
[Serializable]
public class QuadBez
{
	public Vector3 st;		// start point
	public Vector3 en;		// end point
	public Vector3 ctrl;	// control point

	public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
	{
		this.st = st;
		this.en = en;
		this.ctrl = ctrl;
	}

	/// <summary>
	/// Interpolates to parameter t (from 0 - 1).
	/// </summary>
	/// <returns>The interp.</returns>
	/// <param name="t">T.</param>
	public Vector3 Interp(float t)
	{
		float dt = (1-t);
		// (1-t)²·st + 2(1-t)t·ctrl + t²·en; at t = 0.5 this is 0.25 st + 0.5 ctrl + 0.25 en, and
		// the curve reaches ctrl only when it lies on the line.
		return (dt*dt) * this.st + 2 * dt * t * this.ctrl + t*t * this.en;
	}
	
    /// <summary>
    /// Calculate velocity along curve at t param (0-1).
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
	public Vector3 Velocity(float t)
	{
		// The derivative of Interp, 2(1-t)(ctrl-st) + 2t(en-ctrl), with its terms regrouped by
		// powers of t; it gives a direction and speed, not a unit vector.
		return (2*st - 4*ctrl + 2*en)*t + 2 * ctrl - 2*st;
	}

	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(this.st, this.ctrl);
		Gizmos.DrawLine(this.ctrl, this.en);
		Gizmos.color = Color.white;
		
		Vector3 lst = st;
		// Approximates the curve with 20 straight segments, from Interp(0.05) back to the start
		// and on to Interp(1).
		for( int i = 1 ; i <= 20 ; i++ )
		{
			float dt = i/20.0f;
			Vector3 pt = Interp(dt);			
			Gizmos.DrawLine(pt, lst);
			lst = pt;
		}

		Gizmos.color = Color.blue;
		Vector3 tpt = Interp(t);
		// The blue line's length equals the speed at t, so it can be long when the control points
		// are far apart.
		Gizmos.DrawLine(tpt, tpt + Velocity(t));
	}
    
}

/// <summary>
/// Cubic bezier curve.
/// </summary>
[Serializable]
public class CubicBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl1;
	public Vector3 ctrl2;

	public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2)
	{
		this.st = st;
		this.en = en;
		this.ctrl1 = ctrl1;
		this.ctrl2 = ctrl2;
	}
	
	public Vector3 Interp(float t)
	{
		float dt = (1-t);
		// The cubic Bernstein form; t = 0 gives st and t = 1 gives en.
		return (dt*dt*dt) * st + 3 * dt*dt * t * this.ctrl1 + 3 * dt * t*t * this.ctrl2 + t*t*t * en;
	}
	
	public Vector3 Velocity(float t)
	{
		// Expands 3(1-t)²(ctrl1-st) + 6(1-t)t(ctrl2-ctrl1) + 3t²(en-ctrl2) by powers of t.
		return (-3 * st + 9 * ctrl1 - 9 * ctrl2 + 3* en)*t*t + (6 * st - 12 * ctrl1 + 6*ctrl2)*t -3*st + 3*ctrl1;
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(this.st, this.ctrl1);
		Gizmos.DrawLine(this.ctrl2, this.en);
		Gizmos.color = Color.white;
		
		Vector3 lst = st;
		for( int i = 1 ; i <= 20 ; i++ )
		{
			float dt = i/20.0f;
			Vector3 pt = Interp(dt);			
			Gizmos.DrawLine(pt, lst);
			lst = pt;
		}
	
		Gizmos.color = Color.blue;
		Vector3 tpt = Interp(t);
		Gizmos.DrawLine(tpt, tpt + Velocity(t));
	}
}
