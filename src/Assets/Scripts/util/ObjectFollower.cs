using UnityEngine;

public class ObjectFollower : MonoBehaviour
{
	public GameObject objectToFollow = null;
	public bool followMovement = false;

	// Use this for initialization
	void Start () 
	{
		// objectToFollow must be assigned before Start. The position snaps once even when
		// followMovement is off.
		transform.position = objectToFollow.transform.position;	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(followMovement && transform.position != objectToFollow.transform.position)
		{
			transform.position = objectToFollow.transform.position;		
		}
	}
}
