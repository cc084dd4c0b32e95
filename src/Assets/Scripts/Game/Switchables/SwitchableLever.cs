using UnityEngine;

public class SwitchableLever : Switchable {
  public override void Enter()
  {
    //rotate one lever half into the other direction
    transform.Rotate(new Vector3(0, 1, 0), 180);
  }
          
  public override void Exit()
  {
    //rotate it back to restore inital position
    base.Exit();
    // The second 180° turn, after Enter's, brings the lever back to its start.
    transform.Rotate(new Vector3(0, 1, 0), 180);
  }
}
