/*
 * Measures a polyline: the constructor records the length of each segment between consecutive
 * points and sums them into the total that GetMagnitude returns.
 */
using UnityEngine;

public class Path    
{    
    private Vector3[] Points;
    private float[] Distances;
    protected float Magnitude;

    public Path(Vector3[] P)
    {
        Points = P;
        Magnitude = 0;
        float Dist = 0;

        // One entry per segment, so four points give three distances; Distances[i] is the length
        // from Points[i] to Points[i+1].
        Distances = new float[Points.Length-1];

        for (int i = 0; i < P.Length - 1; i++)
        {
            Dist = (Points[i + 1] - Points[i]).magnitude;
            Distances[i] = Dist; // Hopefully Points.Length will be very small

            Magnitude += Dist;
        }
    }

    public Vector3 Interpolate(float T)
    {
		// T is within the range (0, 1)
        float Cur = 0.0f;

        for (int i = 0; i < Points.Length - 1; i++)
        {
			Cur += Distances[i];
			
			if((Cur/Magnitude) > T)
			{
				return Vector3.zero;
			}
        }

		return Vector3.zero;
    }

    public float GetMagnitude()
    {
        return Magnitude;
    }



}
