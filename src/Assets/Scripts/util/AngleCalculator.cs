using UnityEngine;

public class AngleCalculator : MonoBehaviour 
{
	
	/*	Calculates the angle between forward and targetDirectoin, in relation to the
		vector up	Source: http://answers.unity3d.com/questions/31502/how-does-one-calculate-an-angle-from-a-default-dir.html	*/ 
	public static float CalculateAngle(Vector3 forward, Vector3 targetDirection)
	{		
		// Only the copies are flattened: Vector3 is a struct, so the caller's vectors are
		// unchanged. The result is the unsigned angle in the XY plane, from 0 to 180.
		forward.z = targetDirection.z = 0f; 
		
		float angle =  Vector3.Angle(forward, targetDirection);
		
		if(angle > 360.0f)
		{
			return angle - 360.0f;
		}
		
		return angle;
	}
	
	/*	Calculates the angle between forward and targetDirectoin via arctan.
		Source: http://answers.unity3d.com/questions/31502/how-does-one-calculate-an-angle-from-a-default-dir.html
		Testing shows that this method is a bit slower than the standard one.	*/
	public static float CalculateAngleAtan2(Vector3 forward, Vector3 targetDirection)
	{
		// Signed angle in the XY plane, from -180 to 180. Forward (1,0) and target (0,1) give 90;
		// target (0,-1) gives -90.
		float angle = Mathf.Rad2Deg * Mathf.Atan2(forward.x * targetDirection.y - forward.y * targetDirection.x, forward.x * targetDirection.x + forward.y * targetDirection.y);
		
		if(angle > 360.0f)
		{
			return angle - 360.0f;
		}
		
		return angle;
	}
	
	/*	Returns true if both quaternions are nearly equal.
		Threshold comparison source ODE: http://www.ode.org/old_list_archives/2006-January/017258.html
		Quaternions draw equality source: http://www.gamasutra.com/view/feature/131686/the_end_of_angles.php */
	public static bool QuaternionsNearlyEqual(Quaternion q1, Quaternion q2, float threshold)
	{
		// The absolute dot is used because q and -q are the same rotation. A dot of 1 gives a
		// difference of 0, so a threshold of 0 accepts only identical rotations.
		if( 1.0f - Mathf.Abs(Quaternion.Dot(q1, q2)) <= threshold )
			return true;
		
		return false;
	}
}
