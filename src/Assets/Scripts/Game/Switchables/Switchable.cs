/*
 * Base class for triggered scene actions with an optional delay. Activate arms the switchable.
 * Update then counts up to triggerAfter seconds, calls Enter, and after that calls TriggerUpdate
 * every frame until Exit or TriggerExit clears the flags. Exit also activates each
 * SwitchablesOnFinish entry. Both Exit and TriggerExit set activatedBefore, which subclasses can
 * use to refuse repeat runs.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Switchable : MonoBehaviour, ISwitchable {
  protected float triggerTimer = 0;
  protected bool triggered = false;
  protected bool activated = false;
  protected bool activatedBefore = false;
  public  float triggerAfter = 0;
  public List<Switchable> SwitchablesOnFinish;
      
  public abstract void Enter();
  
  public virtual void Activate() {
    triggered = false;
    activated = true;
    triggerTimer = 0;
    // A zero or negative delay calls Enter within this call instead of waiting for the next
    // Update.
    if (triggerAfter <= 0) {
      triggerTimer = 0;
      triggered = true;
      Enter();
    }
  }
  
  public virtual void TriggerUpdate() {}
  public virtual void Exit(){
    triggered = false;
    activated = false;
    activatedBefore = true;
    foreach (Switchable switchable in SwitchablesOnFinish) {
      if (switchable == null) {
         Debug.LogWarning("Switchable::EnableSwitchables: SwitchablesOnFinish entry is null!");
      } else {
         switchable.Activate();
      }
    }
  }
  
  public virtual void TriggerExit(){
    triggered = false;
    activatedBefore = true;
    activated = false;
    triggerTimer = 0;
  }
  
  private void Update() {
    if (activated && !triggered) {
      triggerTimer += Time.deltaTime;
      if (triggerTimer >= triggerAfter) {
        triggerTimer = 0;
        triggered = true;
        Enter();
      }
    }
    // TriggerUpdate also runs in the same frame in which Enter fired.
    if (triggered)
      TriggerUpdate();
  } 
}
