/*
 * Plays the clips in animationsToTrigger on the Animation component when the switchable enters.
 * With playAllAutomatically, the first clip plays and the rest are queued behind it as
 * cross-fades. Otherwise each Enter advances currentClip by one. After the first run it refuses to
 * advance unless allowMultipleTriggering is set. TriggerUpdate watches the last clip and, once it
 * has finished, enters the finish list directly. TriggerExit can pause the playing clip,
 * cross-fade to an exit clip and rewind the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwitchableAnimations : Switchable {
  protected Animation animation;
  public AnimationClip onExitAnimation;
  public bool crossFadeOnEnter = false;
  public bool allowMultipleTriggering = false;
  public bool pauseOnTriggerExit = false;
  public bool playAllAutomatically = false;
  public bool ignoreTimeScale = false;
  public List<AnimationClip> animationsToTrigger;
  private int currentClip = -1;
  
  protected virtual void Start(){
    //get the animation and check for validness
    if ((animation = GetComponent<Animation>()) == null)
      Debug.Log("WARNING:SwitchableAnimation::Start:" + gameObject.name + ": Found no animation script on object");
  }
  
  public override void Enter() {
    if (playAllAutomatically) {
       PlaySingleAnimation(this.animationsToTrigger[0].name);
       for (int i = 1; i < this.animationsToTrigger.Count; ++i)
       {
	         animation.CrossFadeQueued(this.animationsToTrigger[i].name);
       }
    } 
    //play the next animation or cross fade to it
    else {
      if (activatedBefore && !allowMultipleTriggering) {
        return;
      }
      if (currentClip < this.animationsToTrigger.Count - 1) {
        currentClip++;
        // Clip 0 plays outright unless crossFadeOnEnter is set, and any clip that follows a
        // WrapMode.Once clip also plays outright. Every other clip cross-fades. Example: with
        // three clips, successive Enters select 0, 1 and 2, and later Enters do nothing.
        if (currentClip == 0 && !crossFadeOnEnter)
          PlaySingleAnimation(this.animationsToTrigger[currentClip].name);
        else if (currentClip > 0 && this.animationsToTrigger[currentClip-1].wrapMode == WrapMode.Once)
          PlaySingleAnimation(this.animationsToTrigger[currentClip].name);
        else 
          animation.CrossFade(this.animationsToTrigger[currentClip].name);
      }
    }
  }
  
  public override void TriggerExit() {
    base.TriggerExit();
    if (pauseOnTriggerExit) {
      StartCoroutine("StopAnimation");
    }
    if (onExitAnimation != null) {
      animation.CrossFade(onExitAnimation.name);
    }
    if (allowMultipleTriggering) {
      // Setting currentClip to -1 means the next Enter starts again from clip 0.
      currentClip = -1;
    }
  }
  
  private IEnumerator StopAnimation() {
    //the clip playing at the exit: TriggerExit may reset currentClip, and TriggerUpdate moves it past the last clip
    string clip = this.animationsToTrigger[Mathf.Min(currentClip, this.animationsToTrigger.Count - 1)].name;
    // Waits until the clip's time passes its length, then blends its weight to zero.
    while(animation[clip].time <= animation[clip].length) {
       yield return null;
    }
    animation.Blend(clip, 0);
    yield return null;
  }
  
  public override void TriggerUpdate() { 
    // The finish check only runs while the last clip is current and the finish list is not empty.
    if (currentClip == this.animationsToTrigger.Count-1  && this.SwitchablesOnFinish.Count > 0) {
      
      if(animation[this.animationsToTrigger[currentClip].name].time >= animation[this.animationsToTrigger[currentClip].name].length ) 
      {
	    foreach (Switchable switchable in SwitchablesOnFinish) {
           switchable.Enter();
        }
        
        // Moving past the last index stops this check from firing again.
        currentClip++;
      }
    }
  }
  
  private void PlaySingleAnimation(string name) {
    if (ignoreTimeScale) {
        StartCoroutine(animation.Play(name, false));
    }
    else {
        animation.Play(name);
    }
  }
}
