using UnityEngine;
using System;
using System.Linq;
using Fabric;

/// <summary>
/// Field initializers are only defaults, and values serialized on the scene or asset override them.
/// </summary>
[Serializable]
public class SettingsBoy
{
    public AnimationSettingsBoy animationSettings;

    public bool invertRunButton;

    public bool invertSlowFall;

    public GirlArrowSettings girlArrowSettings;

    /// <summary>
    /// Each joint path extends the root joint path, so a change to the rig hierarchy above a joint
    /// must be made in every path below it.
    /// </summary>
    public string PathToRootJoint = "boy/Boy_RIG:RootBD_jnt";
    public string PathToSpineJoint = "boy/Boy_RIG:RootBD_jnt/Boy_RIG:SpineBD_01_jnt";
    public string PathToHeadJoint =
        "boy/Boy_RIG:RootBD_jnt/Boy_RIG:SpineBD_01_jnt/Boy_RIG:SpineBD_02_jnt/Boy_RIG:SpineBD_03_jnt/Boy_RIG:SpineBD_04_jnt/Boy_RIG:HeadBD_jnt";
    public string PathToFaceJoint =
        "boy/Boy_RIG:RootBD_jnt/Boy_RIG:SpineBD_01_jnt/Boy_RIG:SpineBD_02_jnt/Boy_RIG:SpineBD_03_jnt/Boy_RIG:SpineBD_04_jnt/Boy_RIG:HeadBD_jnt/Boy_RIG:FaceBD_root_jnt";
    public string PathToHipJoint = "boy/Boy_RIG:RootBD_jnt/Boy_RIG:RootHippBD_jnt";
    /// <summary>
    /// A bare joint name, not a path. It is the last segment of PathToHipJoint.
    /// </summary>
    public string[] JointNameIgnoreMoveAttack = new string[] { "Boy_RIG:RootHippBD_jnt" };
    public string PathToSwordJoint = "boy/Boy_RIG:RootBD_jnt/Boy_RIG:Sword__BD_Joint";

    public float walkSpeed = 5.0f;
    public float runSpeed = 12.0f;
    public float pushBackSmoothing = 10.0f;
    public float jumpSpeedAfterWalk = 7f;
    public float jumpSpeedAfterRun = 10f;

    public float fallSpeedAlone = 20.0f;

    public float fallSpeedWithGirl = 8f;

    public float fallSpeedWithGirlInMovement = 8f;

    public float gravity = 60.0f;

    public float jumpHeightAlone = 2.5f;
    public float jumpHeightWithGirl = 4.25f;
    public float jumpDamping = 10f;

    public float jumpReversingTime = 0.008f;
    public float floatingTimeAtJumpClimaxAlone = 300f;
    public float floatingTimeAtJumpClimaxWithGirl = 300f;

    public float speedSmoothing = 50f;

    public float minTimeForActivatingDoubleJump = 0.1f;
    public float maxTimeForActivatingJumpInFall = 0.3f;

    public float regainMoodTime = 10.0f; // in seconds

    public float maxInvincibleTime = 3f;
    public float DieTime = 2.5f; // time to play the die anim
    public float invincibleBlinkingInterval = 0.2f; // time to switch between mesh renderers for giving the invincible impression
    public bool releaseGirlAfterAttack = true; // release girl after attack?
    public float attackDistance = 1f;
}

[Serializable]
public class GirlArrowSettings
{
    /// <summary>
    /// GirlArrow shows the arrow from this distance on and places it minRadius units from its
    /// parent.
    /// </summary>
    public float showArrowDistance = 5f;
    public float minRadius = 2f;
}

[Serializable]
public class AnimationSettingsBoy
{
    public RotationLimits headRotationLimits;
    public float runTimeBeforeSlowDownAnim = 1f; // time to wait in seconds before we switch from running to slow down anim after sprint button pressed
    public float headRotationSmoothing = 0.2f;
    public float pickUpGirlDistance = 1f;
    public float grabGirlXDistance = 1f;
    public float grabAnimationSpeed = 3f;
    public float catchGirlOuterRadius = 10f;
    public float catchGirlXDistance = 1f;
    public float jumpNearEndDistance = 1f;
    public float randomIdleTimeout = 1;
    public float pickWalkTimeout = 0.5f;
    public float pickTurnaroundTimeout = 0.7f;
    public float putSwordAwayTimeout = 5;
}

[Serializable]
public class SettingsGirl
{
    public SettingsGirlBehavior Behaviour;
    public SettingsGirlThrow ThrowBehaviour;
    public AnimationSettingsGirl Animation;

	public Vector2 forceBalloonRelease = new Vector2(1.0f, 3.0f); // the higher, the more the balloon is poped (higher force = higher velocity = smaller radius)
	public float xForceStopDistance = 2.0f; // when the balloon must stop (always relative to boy)
	public float xForceStopDistanceAfterThrow = 0.5f; // after throw, the force automatically resets to 0 there
	public float xForceStopSmooth = 1.1f; // how much the force must be decreased automatically if near xForceStopDistance (the higher the more)
	public float allowedTimeOutOfDistance = 5f; // the time after that the girl will come back to boy (or the fail state will be enabled if not in range)
	public float allowedTimeSitting = 5f; // the girl will start sleeping after this time
	public float timeTillGirlCanBeCatchedAgainInAir = 0.8f;
	public float timeTillGirlCanBeCatchedAgainOnGround = 2f; // flying -> crashing
	public float maxDistanceToBoy = 10f;
	public float maxFallVelocity = 3f;
	public float maxInvincibleTime = 1.5f;
	public float invincibleBlinkingInterval = 0.1f;
}

[Serializable]
public class SettingsGirlBehavior
{
	public float enthusiasmDuration = 5.0f;
	public float grumpyDuration = 5.0f;
	public float grumpyHappiness = 50f;
	public float motivatedHappiness = 100f;
	public float enthusiasticHappiness = 150f;
}

[Serializable]
public class SettingsGirlThrow
{
	public float throwWidthRun = 3.0f;
	public float throwWidthWalk = 2.0f;

	public float throwVelocityRun = 2.0f;
	public float throwVelocityWalk = 1.0f;

	public float throwBrakeAreaWidth = 0.5f;
	public float throwBrakeInSeconds = 1.0f;

	public float velocityAfterBrake = 5.0f;
	public float pushFromWallForceWalk = 10f;
	public float pushFromWallForceRun = 20f;
}

[Serializable]
public class AnimationSettingsGirl
{
    public float crashFallCrossfadeBlend = 0.5f;
    public float minimumRunHeadBangingValue = 0.7f;
    public float maximumRunHeadBangingValue = 1.2f;
    public float timeBetweenRandomBedIdles = 5f;
    public float dieSpeedWhenFloatingBecauseBoyDied = 3f;
    public float delayTimeBalloonPopParticle = 0.1f;
}

[Serializable]
public class SettingsRootCrawler
{
    public GameObject dieParticleSystem;
    public Vector3 dieParticleSystemPositionOffset;

    public string AnimationWalk = "e_rootcrawler_walk0";

    public string AnimationDeath = "e_rootcrawler_die";

    public string AnimationStand = "e_rootcrawler_irritated";

    public float RebounceHeightKillJump = 3f;

    public float timeStayDeadBody = 1;

    public Vector2 ForceDamagePushback = new Vector2(2, 3);
}

[Serializable]
public class SettingsMower
{
    public GameObject dieParticleSystem;
    public Vector3 dieParticleSystemPositionOffset;

    /// <summary>
    /// All three use the same idle clip, so walking, dying and standing look alike by default.
    /// </summary>
    public string AnimationWalk = "e_lawnmower_idle";

    public string AnimationDeath = "e_lawnmower_idle";

    public string AnimationStand = "e_lawnmower_idle";

    public float RebounceHeightKillJump = 3f;

    public float timeStayDeadBody = 1;

    public Vector2 ForceDamagePushback = new Vector2(2, 3);
}

[Serializable]
public class SettingsHoover
{
    public GameObject dieParticleSystem;
    public Vector3 dieParticleSystemPositionOffset;

    public string AnimationWalk = "e_hoover_idle";

    public string AnimationDeath = "e_hoover_die";

    public string AnimationStand = "e_hoover_attack";

    public float RebounceHeightKillJump = 3f;

    public float timeStayDeadBody = 1;

    public Vector2 ForceDamagePushback = new Vector2(2, 3);
}

[Serializable]
public class SettingsSpiderwoman
{
    public float collisionTimeout = 1.0f;
    public float particleTimeout = 1.0f;
    public float timeUnitlDisplayWebHint = 60f;
    public float timeUnitlDisplayReleasHint = 90f;
    public float releaseGirlHintDuration = 2f;
    public float webHitHintDuration = 2f;
}

[Serializable]
public class SettingsDoorkeeper
{
    /// <summary>
    /// Zero by default, unlike the (2, 3) pushback of the other enemies.
    /// </summary>
    public Vector2 ForceDamagePushback = Vector2.zero;
    public float invincibleTime = 0.8f;
    public GameObject transformParticles;
    public GameObject dieParticleSystem;

    // Timing
    public float timeToKill = 2.0f;
}

[Serializable]
public class SettingsEnemies
{
    public SettingsRootCrawler settingsRootCrawler;
    public SettingsSpiderwoman settingsSpiderwoman;
    public SettingsMower settingsMower;
    public SettingsHoover settingsHoover;
    public SettingsDoorkeeper settingsDoorkeeper;
    public float DisableAtDistance = 20f; // distance with respect to the boy and any enemies, to disable an enemy
}

[Serializable]
public class SettingsBQCamera
{
    public SettingsBQCameraMovement Movement;
    public SettingsBQCameraZooming Zooming;
}

[Serializable]
public class SettingsBQCameraMovement
{
    public float verticalSpeedSmooth = .7f;
    public float horizontalMovementZone = 5;
    public float verticalMovementZone = 3;
    public Vector3 overviewOffset = new Vector3(12, 4, 0);
    public float viewableSpaceInSprint = 1.5f;
    public Vector3 positionAdjustment = new Vector3(0, 2, 0);
}

[Serializable]
public class SettingsBQCameraZooming
{
    public float smoothingRotation = 0.1f;
    public float smoothingZoomOut = 1f;
    public float smoothingZoomIn = 1.5f;
    public float distanceToStartZooming = 5f;
    public float distanceToZoom = 5;
    public float maxZoomDistance = 70f;
    public float zoomRotationFactor = 0.3f;
}

[Serializable]
public class SettingsDialogue
{
    /// <summary>
    /// DialogueManager waits the voice clip length plus this before hiding text, and only this when
    /// an id has no voice.
    /// </summary>
    public float hideTextTime = 0.5f;
    public float tooHighRange = 12;
    public float aloneRange = 13;
}

[Serializable]
public class SettingsIngameUI
{
    public float startingBlinkProgress = 3f;
    public float blinkingInterval = 0.5f;
    public float platformFallThroughExplanationTime = 5.0f;
    public float girlAwayExplanationTime = 5.0f;
}

[Serializable]
public class SettingsScore
{
    public float maxTimeForLevel = 600f; // in seconds, the level clock stops there
    /// <summary>
    /// Example: finishing at 420 s leaves 180 s, worth 180 × 10 = 1800 bonus points.
    /// </summary>
    public int pointsForSecondsLeft = 10; // time bonus for each second left of maxTimeForLevel
    public float superModeActivationTime = 5f; // time to collect the next item before the super mode progress is lost
    public int superModeActivationScore = 10; // items to collect in a row for the super mode
    /// <summary>
    /// Super mode starts at 7 s and gains 0.4 s per item, so 8 items take it past
    /// maxSuperModeDuration of 10 s (7 + 3.2).
    /// </summary>
    public float startingSuperModeDuration = 7f;
    public float maxSuperModeDuration = 10f;
    public float superModeTimeGain = 0.4f; // super mode time gained by each item collected in super mode
    public float timeGain = 0.5f;
    public int enthusiasticMultipier = 2; // points multiplier in super mode
    public int coinMultiplier = 10;
    public int crawlerMultiplier = 50;
    /// <summary>
    /// One major coin at 500 is worth 50 regular coins at 10.
    /// </summary>
    public int majorCoinMultiplier = 500;
    public int pointsForGoldBadge = 5000;
    public int pointsForSilverBadge = 2500;
}

[Serializable]
public class SettingsCoin
{
    public GameObject collectParticleSystem;
    public GameObject collectMajorParticleSystem;
}

[Serializable]
public class Audio
{
    public float superModePause = 1f;
}
