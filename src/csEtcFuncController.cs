/*
 * Computes a point on an ellipse around a center from an angle in degrees: 0 gives (cx + wradius,
 * cy), 90 gives (cx, cy + hradius).
 */
using UnityEngine;

public class csEtcFuncController
{
	public static Vector2 GetCirclePos(float _degree, float _wradius, float _hradius, float _cx, float _cy)
	{
		float num = csEtcFuncController.DegreeToRadian(_degree);
		float x = _cx + _wradius * Mathf.Cos(num);
		float y = _cy + _hradius * Mathf.Sin(num);
		return new Vector2(x, y);
	}
	public static float DegreeToRadian(float _degree)
	{
		// The factor is pi/180.
		return _degree * 0.017453292f;
	}
}
