/*
 * Fades the material's _Alpha over fadeTime seconds while triggered. performFadeOut sets the
 * direction: true raises currentTime and lowers alpha toward 0, false lowers currentTime and
 * raises alpha toward 1. Awake starts fading-out objects opaque, and fading-in objects transparent
 * with currentTime at fadeTime, so Enter only has to pick a direction.
 */
using UnityEngine;

public class SwitchableFadeInOut : Switchable {
  public bool IsFadingOut = true;
  public bool FadeBackOrigin = true;
  public float fadeTime = 0.5f;
  private float currentTime = 0.0f;
  private bool performFadeOut = false;
  private float percentageDone = 0.0f;
  
  private void Awake() {
    if(IsFadingOut)
      gameObject.renderer.material.SetFloat("_Alpha",1);
    else {
      gameObject.renderer.material.SetFloat("_Alpha",0); 
      currentTime = fadeTime;
      percentageDone = 1.0f;
      performFadeOut = true;
    }
  }
   
  public override void Enter() {
    if(IsFadingOut)
      performFadeOut = true;
    else
      performFadeOut = false;
  }
  
  public override void TriggerExit()
  {
     // This override does not call the base, so the switchable stays triggered and TriggerUpdate
     // keeps running the reverse fade.
     if (FadeBackOrigin) {
       if(IsFadingOut)
        performFadeOut = false;
      else
        performFadeOut = true;
     }
  }

  public override void TriggerUpdate() {
    if(performFadeOut && currentTime <= fadeTime) {
      currentTime += Time.deltaTime;
      // Example: with fadeTime 0.5 and currentTime 0.25, alpha is 0.5. Max clamps any overshoot on
      // the last step to 0.
      percentageDone = Mathf.Max(1-(currentTime / fadeTime),0);
      gameObject.renderer.material.SetFloat("_Alpha",percentageDone);
    }
    else if(!performFadeOut && currentTime >= 0.0f) {
      currentTime -= Time.deltaTime;
      percentageDone = Mathf.Min(1-(currentTime / fadeTime),1);
      gameObject.renderer.material.SetFloat("_Alpha",percentageDone);
    }
  }
}
