/*
 * Confines animation clips to chosen joints. At Start, clip i gets jointsToAddAnimationsTo[i] as
 * its mixing transform, so the two lists pair by index. A failure at any index is logged and
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchableAdditiveAnimations : SwitchableAnimations {
  public List<Transform> jointsToAddAnimationsTo;
  
  protected override void Start() 
  {
    base.Start();
    for (int i = 0; i < this.animationsToTrigger.Count; ++i)
    {
        try
        {
        animation[this.animationsToTrigger[i].name].AddMixingTransform(this.jointsToAddAnimationsTo[i]);
        }
        catch {
        Debug.Log("WARNING: " + gameObject.name + "in Component of Type SwitchableAdditiveAnimations: There was en error while adding mixing transforms at "+i);
        }
    }
  }
}
