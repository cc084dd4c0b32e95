/*
 * Static easing helpers that blend from and to by a progress value dt.
 */
using UnityEngine;

public static class Interpolation
{
	public static float GaussianInterpolate(float from, float to, float dt)
	{
		float dt2 = dt * dt;
		// This scales the whole blended result, not a weight: with dt 1 it is about 0.905, so
		// GaussianInterpolate(0, 10, 1) gives about 9.05.
		float accel = Mathf.Exp(-0.1f * dt2 * dt2);
		return  accel * SphericalInterpolate(from, to, dt);
	}
	
	public static float QuadraticInterpolate(float from, float to, float dt)
	{
		float dt2 = dt * dt;
		return (1.0f - dt2) * from + dt2 * to;
	}
	
	public static float SphericalInterpolate(float from, float to, float dt)
	{
		// This equals 0.5 - 0.5cos(pi*dt), giving weights 0, 0.5 and 1 at dt 0, 0.5 and 1.
		float accel = 0.5f * Mathf.Cos(dt * Mathf.PI + Mathf.PI) + 0.5f;
		
		return (1.0f - accel) * from + accel * to;		
	}
}
