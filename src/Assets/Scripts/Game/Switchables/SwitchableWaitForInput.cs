/*
 * Waits until every listed control has been pressed at least once since Enter, in any order and on
 * any frames, then runs Exit. Enter resets one pressed flag per control.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchableWaitForInput : Switchable {
  public List<BQInput.Controls> controlsToWait;
  private List<bool> controlsPressed = new List<bool>();
      
  public override void Enter() {
    controlsPressed.Clear();
    
    for (int i = 0; i < controlsToWait.Count; i++)
      controlsPressed.Add(false);
  }
  
  public override void TriggerUpdate() {
    // Starts true, so an empty control list exits on the first update.
    bool controlsFullfilled = true;
    
    for (int i = 0; i < controlsToWait.Count; i++) {
        if (BQInput.Helper.Pressed(controlsToWait[i])) {
          controlsPressed[i] = true;
        }
        controlsFullfilled &= controlsPressed[i];
    }
    
    if (controlsFullfilled) {
        Exit();
    }
  }

}
