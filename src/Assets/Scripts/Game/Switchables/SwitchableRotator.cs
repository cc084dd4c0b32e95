/*
 * While triggered, spins around axis at a rate in degrees per second equal to the axis length.
 */
using UnityEngine;

public class SwitchableRotator : Switchable {
  public Vector3 axis = Vector3.forward;
  public override void Enter()
  {
  }
  
  public override void TriggerUpdate()
  {
    transform.rotation *= Quaternion.AngleAxis(axis.magnitude * Time.deltaTime, axis);
  }
}
