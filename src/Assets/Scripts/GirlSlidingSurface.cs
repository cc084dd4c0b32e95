/*
 * Pushes the girl along this surface while she touches it by adding speed along the surface's
 * right axis to the balloon's fly force, and plays a slide sound. On exit it removes the same
 * push, unless she is falling. A z rotation above 180 degrees, such as 200, flips the push to
 * -right.
 */
using UnityEngine;

public class GirlSlidingSurface : MonoBehaviour
{
    Vector3 force = Vector3.zero;

    public float speed = 3f;

    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Girl")
        {
            FabricUtility.PlaySound("SFX_Girl_SlideWall", other.gameObject);

            if (transform.rotation.eulerAngles.z > 180)
                force = -transform.right;
            else
                force = transform.right;

            God.GOD.GirlBallonController.FlyForce.force += force.normalized * speed;
        }
    }

    public void OnCollisionExit(Collision other)
    {
        FabricUtility.StopSound("SFX_Girl_SlideWall", other.gameObject);

        if (other.gameObject.tag == "Girl" && !(God.GOD.GirlBallonController.CurrentMovementState is StateBalloonFall))
        {
            God.GOD.GirlBallonController.FlyForce.force -= force.normalized * speed;
            force = Vector3.zero;
        }
    }
}
