/*
 * Plays or stops named sounds through FabricUtility, tied to this object when connectToGameObject
 * is set. Normally each Enter plays the next name in order, and nothing after the last. As a
 * stopper, Enter stops every listed name instead. TriggerExit can stop all listed sounds and, with
 * allowMultipleTriggering, rewinds to the first name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchableSound : Switchable {
  public bool useAsSoundStopper = false;
  public bool allowMultipleTriggering = false;
  public bool stopOnExit = false;
  public bool connectToGameObject = true;
  public List<string> soundNames;
  private int currentSound = 0;

  public override void Enter()
  {
    if (!useAsSoundStopper) {
        // Once every name has played, further Enters do nothing until currentSound is reset.
        if (currentSound < this.soundNames.Count) {
            if (connectToGameObject) {
                FabricUtility.PlaySound(this.soundNames[currentSound], gameObject);
            } else {
                FabricUtility.PlaySound(this.soundNames[currentSound]);
            }
            ++currentSound;
        }
    } else {
        foreach (string soundName in this.soundNames) {
            if (connectToGameObject) {
                FabricUtility.StopSound(soundName, gameObject);
            } else {
                FabricUtility.StopSound(soundName);
            }
        }
    }
  }
  
  public override void TriggerExit()
  {
      base.TriggerExit();
      if (stopOnExit) {
        foreach (string soundName in this.soundNames) {
            if (connectToGameObject) {
                FabricUtility.StopSound(soundName, gameObject);
            } else {
                FabricUtility.StopSound(soundName);
            }
        }
      }
      if (allowMultipleTriggering) {
          currentSound = 0;
      }
  }
}
