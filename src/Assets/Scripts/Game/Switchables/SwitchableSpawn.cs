/*
 * Each Enter instantiates objectToSpawn at spawnPosition's position, keeping the prefab's own
 * rotation. Start only logs warnings when either reference is missing.
 */
using UnityEngine;

//spawn object at given spawn position when switched on 
public class SwitchableSpawn : Switchable {
  public Transform spawnPosition;
  public GameObject objectToSpawn;
  
  void Start() {
    if(spawnPosition == null) 
      Debug.Log("WARNING:SwitchableSpawn::Start:" + gameObject.name + ": Found no SpawnPosition on object");
    
    if(objectToSpawn == null) 
      Debug.Log("WARNING:SwitchableSpawn::Start:" + gameObject.name + ": No Object to spawn defined");
    }
  
  public override void Enter() {
    Instantiate(objectToSpawn, spawnPosition.position, objectToSpawn.transform.rotation);
  }
}
