/*
 * Keeps this object at a fixed offset from the player or, failing that, the girl, every frame;
 * followPlayer wins when both flags are set.
 */
using UnityEngine;

public class BubbleFollower : MonoBehaviour
{
	public bool followGirl;
		
	public bool followPlayer = true;
	private PlayerController playerController;
	private BalloonController balloonController;
	public Vector3 boyOffset = new Vector3(2.0f, 4.5f, 0f);
	public Vector3 girlOffset = new Vector3(1.5f, 3.5f, 0f);
	
	
	// Use this for initialization
	void Start()
	{
		
		// Objects tagged Player and Girl must exist at Start; otherwise GetComponent is called on
		// null and throws.
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		balloonController = GameObject.FindGameObjectWithTag("Girl").GetComponent<BalloonController>();
	}
	
	// Update is called once per frame
	void Update()
	{   
		if (followPlayer) {
			transform.position = playerController.transform.position + boyOffset;
		} else if (followGirl) {
			// A yaw of 180 or more shifts x by a further 0.5, so girlOffset (1.5, 3.5, 0) becomes
			// (2.0, 3.5, 0).
			if (balloonController.transform.eulerAngles.y < 180) {
				transform.position = balloonController.transform.position + girlOffset;
			} else {
				transform.position = balloonController.transform.position + new Vector3(girlOffset.x + 0.5f, girlOffset.y, girlOffset.z);
			}
		}
	}
}
