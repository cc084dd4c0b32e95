/*
 * Locks or unlocks the listed controls in BQInput's global lock array. With no positive
 * lockDuration, Enter exits at once. Otherwise TriggerUpdate counts the duration, clears those
 * controls' locks, zeroes lockDuration so that a later Enter exits immediately, and then runs
 * Exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchableLockInput : Switchable {
  public List<BQInput.Controls> controlsToLock;
  public bool lockInput;
  public float lockDuration;
  private float currentLockTime = 0;
  
  public override void Enter()
  {
    // Only the listed controls are changed; all other entries keep the values read from
    // BQInput.Locked.
    bool[] newLockVector = BQInput.Locked;
    
    foreach (BQInput.Controls c in controlsToLock)
      newLockVector[(int)c] = lockInput;
    
    BQInput.Locked = newLockVector; 
    currentLockTime = 0;
    
    //instantly exit on locking input with no duration attribute given
    if (lockDuration <= 0) {
        Exit();
    }
  }
  
  public override void TriggerUpdate()
  {
    if (lockDuration > 0) {
        currentLockTime += Time.deltaTime;
        if (currentLockTime >= lockDuration) {
            bool[] newLockVector = BQInput.Locked;
            foreach (BQInput.Controls c in controlsToLock)
                newLockVector[(int)c] = false;
            BQInput.Locked = newLockVector;
            lockDuration = 0;
            Exit();
        }
    }
  }
  
  public void OnDrawGizmos() {
     Gizmos.DrawIcon(transform.position, lockInput ? "lockInput.png" : "unlockInput.png");
  }
  
}
