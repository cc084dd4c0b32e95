/*
 * Cross-fades between two Fabric audio components by starting a fade-out coroutine and a fade-in
 * coroutine together on Enter. Each step changes the volume by the setting's rate times
 * fadingResolution and then waits fadingResolution seconds, so the per-second rate does not depend
 * on the step size. When a sound has an event listener, its change is announced on "theme sound
 * changed" or, failing that, "environment sound changed". changeTheme takes priority over
 * changeEnv.
 */
using UnityEngine;
using System.Collections;

public class SwitchableSoundfade : Switchable {
  public FadeSettings oldSound = new FadeSettings();
  public FadeSettings newSound = new FadeSettings();

  public int resetCheckpoint;
  public bool changeEnv = false;
  public float fadingResolution = 0.5f;
  public bool changeTheme = true;

  public override void Enter()
  {
    StartCoroutine(FadeOut(oldSound));
    StartCoroutine(FadeIn(newSound));
  }

  //fades the volume of a sound from value to zero 
  private IEnumerator FadeOut(FadeSettings fadeOutSound) {
    if (fadeOutSound.soundObject)
    {
      //get fabric audio comp and check for validness
      Fabric.AudioComponent oldAudio = fadeOutSound.soundObject.GetComponent<Fabric.AudioComponent>();
      if (oldAudio != null)
      {
        //get fabric sound listener to set the enum to stop
        Fabric.EventListener listener = fadeOutSound.soundObject.GetComponent<Fabric.EventListener>();
        if (listener)
        {
		  if (changeTheme)
          {
			// The outgoing sound announces an empty name; the fade-in announces the new event
			// name.
			Messenger<string>.Invoke("theme sound changed", string.Empty);
	      }
          else if (changeEnv)
          {
              Messenger<string>.Invoke("environment sound changed", string.Empty);
          }
		}   
        
        // The starting volume is saved so it can be restored after the fade.
        float oldVolume = oldAudio.Volume;
        
        //fade the volume from max to zero with the specified resolution
        while(oldAudio.Volume > 0)
        {
          // The rate comes from the oldSound field, which is the settings object Enter passes in.
          // Example: fadeOutValue 0.4 with resolution 0.5 lowers the volume by 0.2 every half
          // second, so a volume of 1 reaches 0 in five steps, about 2.5 seconds.
          float newVolume = oldAudio.Volume - (oldSound.fadeOutValue*fadingResolution);
          if (newVolume < 0)
            newVolume = 0;
          oldAudio.Volume = newVolume;
          yield return new WaitForSeconds(fadingResolution);
        }
        if (listener)
        {
          Fabric.EventManager.Instance.PostEvent(listener._eventName, Fabric.EventAction.PauseSound, "pausing", null);
          // The volume is restored between the pause and the stop, so a later play of this event
          // starts at its original level.
          oldAudio.Volume = oldVolume;
          Fabric.EventManager.Instance.PostEvent(listener._eventName, Fabric.EventAction.StopSound, "stopping", null);
        } 
      }
    }
    yield return null;
    }
    
    //fade in a sound from the value zero to its initial value
    private IEnumerator FadeIn(FadeSettings fadeInSound) {
        if (fadeInSound.soundObject) {
            //get fabric audio comp for newSond and check for validness
            Fabric.AudioComponent newAudio = fadeInSound.soundObject.GetComponent<Fabric.AudioComponent>();
            if (newAudio != null)
            {
                //get fabric sound listener to start the new sound
                Fabric.EventListener listener = fadeInSound.soundObject.GetComponent<Fabric.EventListener>();
		        if (listener) {
			        if (changeTheme) {
				        Messenger<string>.Invoke("theme sound changed", listener._eventName);
			        } else if (changeEnv) {
			            Messenger<string>.Invoke("environment sound changed", listener._eventName);
			        }
		        }
                float oldVolume = newAudio.Volume;           
                // The volume is zeroed before the play event, so the sound starts silent and ramps
                // up.
                newAudio.Volume = 0;
              
                if (listener)
                  Fabric.EventManager.Instance.PostEvent(listener._eventName, Fabric.EventAction.PlaySound, "playing", null);
              
                while (newAudio.Volume < oldVolume) 
                {
                  // Example: a saved volume of 0.8 with fadeInValue 0.4 and resolution 0.5 rises
                  // by 0.2 per step, reaching 0.8 in four steps. The cap prevents overshoot.
                  float newVolume = newAudio.Volume + (fadeInSound.fadeInValue*fadingResolution);
                  if (newVolume > oldVolume)
                    newVolume = oldVolume;
                  newAudio.Volume = newVolume;
                  yield return new WaitForSeconds(fadingResolution);
                }
            }   
        }
        else 
        {
          // With no sound object, the fade-in only clears the current name. Which message is sent
          // depends on this object's tag, not on the flags.
          if (this.gameObject.tag == "ThemeFader") {
			 Messenger<string>.Invoke("theme sound changed", string.Empty);
          } else if (this.gameObject.tag == "EnvFader") {
             Messenger<string>.Invoke("environment sound changed", string.Empty);
          }
        }
        yield return null;
    }
}
