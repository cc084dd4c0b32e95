/*
 * Moves this object with another object, the player by default, axis by axis.
 */
using UnityEngine;

public class MoveWithMe : MonoBehaviour {
	
	public GameObject		moveWith;
	
	public Vector3			moveInAxis;
	
	public Vector3			offset;
	
	void Start() {
		
		if(moveWith == null) {
			moveWith = GameObject.FindGameObjectWithTag("Player");
		}	
	}
	
	// Update is called once per frame
	void Update() {
		
		// Axes with a factor above zero are set outright: moveInAxis (1,0,0), offset (5,0,0) and a
		// target at x 10 give x 15. Other axes add the scaled target and the offset to the current
		// position.
		gameObject.transform.position = new Vector3((moveWith.transform.position.x * moveInAxis.x) + (moveInAxis.x > 0 ? 0 : gameObject.transform.position.x) + offset.x, 
													(moveWith.transform.position.y * moveInAxis.y) + (moveInAxis.y > 0 ? 0 : gameObject.transform.position.y) + offset.y,
													(moveWith.transform.position.z * moveInAxis.z) + (moveInAxis.z > 0 ? 0 : gameObject.transform.position.z) + offset.z);	
	}
}
