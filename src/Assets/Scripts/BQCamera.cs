using UnityEngine;

/* The game camera: follows the boy, visits camera zones, stops at camera locks
 * (tagged "CameraBoundary") and zooms out as the girl gets far from the boy. */
public class BQCamera : MonoBehaviour
{
	private Vector3		focus;			// the boy moves freely around it inside the movement zones
	private Vector3		lastCenter;		// the followed point of the last frame, to stop at the locks
	private float		depth;
	private float		zoom;
	private bool		inCameraZone;
	private Vector3		cameraZone;

	private void Start()
	{
		depth = transform.position.z;
		Reset();
	}

	private void OnEnable()
	{
		Messenger<Vector3>.AddListener("camera zone enter", OnCameraZoneEnter);
		Messenger.AddListener("camera zone exit", OnCameraZoneExit);
	}

	private void OnDisable()
	{
		Messenger<Vector3>.RemoveListener("camera zone enter", OnCameraZoneEnter);
		Messenger.RemoveListener("camera zone exit", OnCameraZoneExit);
	}

	// back on the boy at once
	public void Reset()
	{
		focus			= God.GOD.BoyPlayerController.transform.position;
		lastCenter		= focus + God.GOD.Settings.settingsBQCamera.Movement.positionAdjustment;
		zoom			= 0f;
		inCameraZone	= false;
		transform.position = new Vector3(lastCenter.x, lastCenter.y, depth);
	}

	private void LateUpdate()
	{
		SettingsBQCameraMovement movement = God.GOD.Settings.settingsBQCamera.Movement;
		SettingsBQCameraZooming zooming = God.GOD.Settings.settingsBQCamera.Zooming;
		Vector3 boy = God.GOD.BoyPlayerController.transform.position;

		// in a sprint the zone is smaller, to show more of the way ahead
		float horizontalZone = movement.horizontalMovementZone / (BQInput.Sprint ? movement.viewableSpaceInSprint : 1f);
		focus.x = Mathf.Clamp(focus.x, boy.x - horizontalZone, boy.x + horizontalZone);
		focus.y = Mathf.Clamp(Mathf.Lerp(focus.y, boy.y, Time.deltaTime * movement.verticalSpeedSmooth), boy.y - movement.verticalMovementZone, boy.y + movement.verticalMovementZone);

		// no moving past a lock in its direction
		Vector3 center = focus + movement.positionAdjustment;
		foreach (GameObject boundary in GameObject.FindGameObjectsWithTag("CameraBoundary"))
		{
			Vector3 lockPosition = boundary.transform.position;
			switch (boundary.GetComponent<TriggerCameraLock>().lockDirection)
			{
				case TriggerCameraLock.LockDirection.LOCK_LEFT:		if (lastCenter.x >= lockPosition.x) center.x = Mathf.Max(center.x, lockPosition.x); break;
				case TriggerCameraLock.LockDirection.LOCK_RIGHT:	if (lastCenter.x <= lockPosition.x) center.x = Mathf.Min(center.x, lockPosition.x); break;
				case TriggerCameraLock.LockDirection.LOCK_UP:		if (lastCenter.y <= lockPosition.y) center.y = Mathf.Min(center.y, lockPosition.y); break;
				case TriggerCameraLock.LockDirection.LOCK_DOWN:		if (lastCenter.y >= lockPosition.y) center.y = Mathf.Max(center.y, lockPosition.y); break;
			}
		}
		lastCenter = center;

		float girlDistance = Vector3.Distance(God.GOD.GirlBallonController.transform.position, boy);
		float zoomTarget = Mathf.Clamp((girlDistance - zooming.distanceToStartZooming) * zooming.distanceToZoom, 0f, zooming.maxZoomDistance);
		zoom = Mathf.Lerp(zoom, zoomTarget, Time.deltaTime * (zoomTarget > zoom ? zooming.smoothingZoomOut : zooming.smoothingZoomIn));

		if (inCameraZone)
			center = cameraZone;

		transform.position = new Vector3(center.x, center.y, depth - zoom);
	}

	private void OnCameraZoneEnter(Vector3 position)
	{
		inCameraZone	= true;
		cameraZone		= position;
	}

	private void OnCameraZoneExit()
	{
		inCameraZone	= false;
	}
}
