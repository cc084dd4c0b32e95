using UnityEngine;
using Xunit;

public class CameraTests : Play
{
	static Vector3 Cam { get { return Camera.main.transform.position; } }

	// The grayscale amount the camera's image effect last drew with.
	static float Gray { get { return Graphics.lastBlitMaterial.GetFloat("_EffectAmount"); } }

	// Follows the boy walking right, higher by w1_level1's TriggerCameraAdjustment (x 55) while he is in it.
	[Fact]
	public void FollowsTheBoyAndRisesInAnAdjustmentTrigger()
	{
		Start();
		PlaceBoy(48f);
		Frames(60);

		Frames(70, "Right");
		Assert.InRange(Boy.transform.position.x, 54f, 55.5f);
		// Seventy frames of Right from x 48 bring him into TriggerCameraAdjustment at x 55. The
		// camera trails him by 5 in x and sits at height 3 while he is inside it.
		Assert.Equal(Boy.transform.position.x - 5f, Cam.x, 1);
		Assert.Equal(3f, Cam.y, 1);
		// Forty more frames carry him past the trigger, so the height drops back to 2 and the z
		// distance stays at -20.
		Frames(40, "Right");
		Assert.Equal(Boy.transform.position.x - 5f, Cam.x, 1);
		Assert.Equal(2f, Cam.y, 1);
		Assert.Equal(-20f, Cam.z, 1);
		Assert.Empty(Host.Exceptions);
	}

	// A SwitchableCameraMove in a TriggerZone shows its area, and the boy again after finishTime,
	// though he has sprinted out of the zone before.
	[Fact]
	public void CameraMoveVisitsItsAreaAndComesBack()
	{
		Start(Scenes.Level2);
		PlaceBoy(54f);
		Frames(15, "Right", "Sprint");
		Assert.Equal(97.5f, Cam.x, 1);
		Assert.Equal(6f, Cam.y, 1);
		Frames(50, "Right", "Sprint");
		// In a sprint the trailing distance is 5 / 1.5 ≈ 3.33 instead of 5.
		Assert.Equal(Boy.transform.position.x - 5f / 1.5f, Cam.x, 1);
		Assert.Equal(2f, Cam.y, 1);
		Assert.Empty(Host.Exceptions);
	}

	// Stops at the left lock, zooms out and draws grayer while the girl is away, back on the boy at respawn.
	[Fact]
	public void StopsAtTheLockGraysAndResetsOnRespawn()
	{
		Start();
		Assert.Equal(0f, Gray);
		// This lets the girl go, so she is away while he walks left and the grayscale keeps
		// rising.
		Frames(1, "GirlInteraction");
		Frames(140, "Left");
		Assert.Equal(-11f, Boy.transform.position.x, 0);
		Assert.Equal(-4f, Cam.x, 1);
		Assert.True(Cam.z < -30f);
		float grayBefore = Gray;
		// Fifty still frames must add at least 0.1 of gray, but never past 1.
		Frames(50);
		Assert.InRange(Gray, grayBefore + 0.1f, 1f);

		// Waits at most 300 frames for the respawn to move him back right of x -5, to checkpoint
		// 0.
		for (int i = 0; i < 300 && Boy.transform.position.x < -5f; i++)
			Frames(1);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 1);
		Assert.Equal(new Vector3(0f, 2f, -20f), Cam);
		Assert.Empty(Host.Exceptions);
	}

	// RenderSettingsCamera's fog is in force while its camera renders; the level's fog is back after.
	[Fact]
	public void FogIsTheCamerasWhileItRenders()
	{
		Start();
		// The level's fog is set unlike the camera's (on, 20 to 80), so the asserts can tell whose
		// fog was in force.
		RenderSettings.fog = false;
		RenderSettings.fogStartDistance = 1f;
		RenderSettings.fogEndDistance = 2f;
		Frames(1);
		Assert.True(Camera.main.renderedFog);
		Assert.Equal(20f, Camera.main.renderedFogStartDistance);
		Assert.Equal(80f, Camera.main.renderedFogEndDistance);
		Assert.False(RenderSettings.fog);
		Assert.Equal(1f, RenderSettings.fogStartDistance);
		Assert.Equal(2f, RenderSettings.fogEndDistance);
	}

	// In a sprint the camera's zone is smaller (horizontalMovementZone / viewableSpaceInSprint).
	[Fact]
	public void SprintKeepsTheCameraCloser()
	{
		Start();
		Frames(40, "Right", "Sprint");
		Assert.Equal(Boy.transform.position.x - 5f / 1.5f, Cam.x, 1);
	}
}
