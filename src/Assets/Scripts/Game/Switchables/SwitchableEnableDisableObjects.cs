/*
 * On Enter, sets each listed object active or inactive, recursively when affectChildren is set.
 * Null or destroyed entries are skipped. With enableOnExit, Exit reactivates all of the objects
 * after the base chaining runs, whatever enable was.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchableEnableDisableObjects : Switchable {
  public List<GameObject> objects;
  public bool enable;
  public bool enableOnExit;
  public bool affectChildren;
  
  public override void Enter() {
    foreach (GameObject go in objects) {
       // The Unity bool conversion skips both empty list slots and objects that have been
       // destroyed.
       if (go) {
         if (affectChildren)
             go.SetActiveRecursively(enable);
         else
             go.active = enable;
       }
    }
  }
  
  public override void Exit()
  {
     base.Exit();
     if (!enableOnExit)
        return;
     foreach (GameObject go in objects) {
       if (go) {
            if (affectChildren)
               go.SetActiveRecursively(true);
            else
               go.active = true;
       }
    }
  }
  
  public void OnDrawGizmos() {
     Gizmos.DrawIcon(transform.position, enable ? "enable.png" : "disable.png");
  }
  
}
