/*
 * Redirects the camera while triggered. Enter broadcasts the target area's position on "camera
 * zone enter". TriggerUpdate counts finishTime seconds, then broadcasts "camera zone exit" and
 * runs Exit, which chains to the finish list.
 */
using UnityEngine;

public class SwitchableCameraMove : Switchable {
  public Transform areaToVisit;
  private float currentTriggerTime = 0;
  public float finishTime;

  //set new camera target via messenger
  public override void Enter() {
    Messenger<Vector3>.Invoke("camera zone enter", areaToVisit.position);
  }

  //reset camera target to player position
  public void ExitCameraTrigger() {
    Messenger.Invoke("camera zone exit");
    currentTriggerTime = 0;
    Exit();
  }
  
  public void OnDrawGizmos() {
    Gizmos.DrawIcon(transform.position, "gizmo_camZone.png");
  }
  
  public override void TriggerUpdate()
  {
    currentTriggerTime += Time.deltaTime;
    if (currentTriggerTime >= finishTime) {
       ExitCameraTrigger();
    }
  }
}
