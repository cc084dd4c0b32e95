using UnityEngine;
using System.Collections.Generic;

//destroys the objects in the list after the trigger has been touched
public class SwitchableDestroy : Switchable {

  public List<GameObject> objectsToDestroy;
    
  /// <summary>
  /// Unity's Destroy takes effect after the current Update, not immediately.
  /// </summary>
  public override void Enter() {
    foreach (GameObject go in objectsToDestroy)
    {
      Destroy(go);  
    }
  }
}
