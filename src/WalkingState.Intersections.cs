using UnityEngine;

public partial class WalkingState
{
	/// <summary>
	/// Finds where the line through p1 and p2 crosses the circle and returns how many points
	/// there are (0, 1 or 2); outputs without a point are NaN.
	/// </summary>
	public static int FindLineCircleIntersections(Vector2 centre, float radius, Vector2 p1, Vector2 p2, out Vector2 i1, out Vector2 i2)
	{
		i1 = new Vector2(float.NaN, float.NaN);
		i2 = i1;

		Vector2 D = p2 - p1;
		Vector2 F = p1 - centre;
		float A = Vector2.Dot(D, D);
		float B = 2 * Vector2.Dot(D, F);
		float C = Vector2.Dot(F, F) - radius * radius;
		float Det = B * B - 4 * A * C;

		if (A <= 0.0000001f || Det < 0)
		{
			return 0;
		}
		if (Det == 0)
		{
			i1 = p1 + D * (-B / (2 * A));
			return 1;
		}
		float Root = Mathf.Sqrt(Det);
		i1 = p1 + D * ((-B + Root) / (2 * A));
		i2 = p1 + D * ((-B - Root) / (2 * A));
		return 2;
	}
}
