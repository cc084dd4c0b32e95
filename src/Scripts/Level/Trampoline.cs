using UnityEngine;

/// <summary>
/// A trampoline (tag "Trampoline", on the floor layer, so the girl is not hurt landing on it):
/// the girl falling onto it bounces up with the impact set in the inspector.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Trampoline : MonoBehaviour
{
	public Vector3 impact;

	void OnCollisionEnter(Collision collision)
	{
		BalloonController balloonController = collision.gameObject.GetComponent<BalloonController>();
		// Only a falling BalloonController bounces. Other objects, and any other movement state
		// (one already on the trampoline included), are ignored.
		if (balloonController == null || balloonController.CurrentMovementState != balloonController.bStateFall)
			return;

		// Set before the state change, so the trampoline state already holds this impact when it
		// is entered.
		balloonController.bStateTrampoline.TrampolineImpact = impact;
		balloonController.ChangeMovementState(balloonController.bStateTrampoline);
		FabricUtility.PlaySound(GlobalNames.AUDIO_SFX_GENERAL_TRAMPOLINE, gameObject);
	}
}
