/*
 * Slides the object along its local x or y axis while triggered and adds up the distance moved.
 * Start flips the sign of speed unless positiveDirection is set. Once the total exceeds
 * maxMovement, that frame's step is dropped. With moveAlways the counter resets and the direction
 * reverses, so the object shuttles back and forth; otherwise it stays put.
 */
using UnityEngine;

public class SwitchablePlatformTranslate : Switchable {
  public bool moveAlways = false;
  public bool x = false;
  public bool y = false; 
  public bool positiveDirection = false;
  public float speed = 0.5f;
  public float maxMovement = 10;
  private float currentMovement = 0;
  private Vector3 translation = new Vector3(0,0,0);
  void Start()
  {
    if (!positiveDirection)
      speed = -speed;
  }
  
  public override void Enter()
  {
    
  }
  
  public override void TriggerUpdate()
  {
    if (x)
    {
      translation = new Vector3(Time.fixedDeltaTime * speed, 0, 0);
      currentMovement+=Mathf.Abs(translation.x);
    }
    if(y)
    {
      translation = new Vector3(0, Time.fixedDeltaTime * speed, 0);
      currentMovement+=Mathf.Abs(translation.y);
    }
                
    if(currentMovement > maxMovement) {
      if (moveAlways) {
        currentMovement = 0;
        speed = -speed;
      }
      translation = new Vector3(0,0,0);
    }
    transform.Translate(translation, Space.Self);
  }
}
