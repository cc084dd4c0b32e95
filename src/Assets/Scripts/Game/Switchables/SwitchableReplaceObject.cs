/*
 * On Enter, instantiates replacementObject under the same parent, optionally at this object's
 * position and rotation. It then names the copy after the prefab, avoiding Unity's (Clone) suffix,
 * and destroys this object.
 */
using UnityEngine;

public class SwitchableReplaceObject : Switchable {
  public GameObject replacementObject;
  public bool usePositionOrientation;
  
  void Start() {
      if(replacementObject == null) 
        Debug.Log("WARNING:SwitchableReplaceObject::Start: " + gameObject.name + ": No Replacement Object defined");
  }
  
  public override void Enter() {
    GameObject cloned;
    if (this.usePositionOrientation) {
      cloned = Instantiate(this.replacementObject, transform.position, transform.rotation) as GameObject;
    } else {
      cloned = Instantiate(this.replacementObject) as GameObject;
    }
    cloned.name = this.replacementObject.name;
    cloned.transform.parent = transform.parent;
    Destroy(gameObject);
  }
}
