/*
 * Moves and turns objectToMove to match targetPosition. A zero or negative duration snaps to the
 * target and exits at once. Otherwise Enter records the start pose, and TriggerUpdate interpolates
 * toward the target each frame and runs Exit when progress reaches 1.
 */
using UnityEngine;

public class SwitchableMoveGameObject : Switchable {
  public GameObject objectToMove;
  public Transform  targetPosition;
  public float moveDuration = 0.0f;

  private float currentProgress = 0.0f;

  Vector3 startPosition = Vector3.zero;
  Quaternion startRotation = Quaternion.identity;

  public override void Enter()
  {
      if (moveDuration <= 0)
      {
          objectToMove.transform.position = targetPosition.position;
          objectToMove.transform.rotation = targetPosition.rotation;
          Exit();
      }
      else
      {
          startPosition = objectToMove.transform.position;
          startRotation = objectToMove.transform.rotation;
          currentProgress = 0;
      }
  }
  public override void TriggerUpdate()
  {
      // Example: moveDuration 2 at 60 frames per second adds about 0.0083 per frame, so the move
      // takes about 120 frames. Lerp clamps any overshoot past 1.
      currentProgress += Time.deltaTime / moveDuration;

      objectToMove.transform.position = Vector3.Lerp(startPosition, targetPosition.position, currentProgress);
      objectToMove.transform.rotation = Quaternion.Lerp(startRotation, targetPosition.rotation, currentProgress);

      if (currentProgress >= 1)
      {
          Exit();
      }
  }
}
