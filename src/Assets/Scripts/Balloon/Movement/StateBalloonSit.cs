/*
 * Sets the girl down. Entry announces "girl floor", makes her a kinematic trigger, starts the sit
 * animations on both characters, resets the sit timer, and plays a line if her mood is grumpy.
 * Each frame the timer grows. Once it reaches allowedTimeSitting while the player isn't dying, she
 * marks him dying, reports SAT_TOO_LONG and starts her own death. Exit restores physics.
 */
using UnityEngine;

public sealed class StateBalloonSit : FSMState<BalloonController>
{
    public float CurrentTimeSitting { get; private set; }
    
	public override void Enter(BalloonController balloonController)
	{
	    Messenger.Invoke("girl floor");

		balloonController.rigidbody.useGravity 	= false;
		balloonController.rigidbody.velocity 	= Vector3.zero;
		balloonController.rigidbody.isKinematic = true;
		
		balloonController.collider.isTrigger = true;

        balloonController.AnimationBlend.OnEnterSit();
        
        God.GOD.BoyPlayerController.AnimationBlend.OnGirlEnterSit();

        CurrentTimeSitting = 0;

        
        if (balloonController.CurrentJoyState is StateBalloonMoodGrumpy)
        {
            // The upper bound is excluded, so dialogue is 3, 4 or 5.
            int dialogue = Random.Range(3, 6);
            God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_nf_00" + dialogue));
        }
    }
	        
	public override void Execute(BalloonController balloonController)
	{
        CurrentTimeSitting += Time.deltaTime;
        
        // IsDying is set in this same block, so the failure fires once and not again while the
        // flag stays set.
        if (!PlayerController.IsDying && CurrentTimeSitting >= God.GOD.Settings.settingsGirl.allowedTimeSitting)
        {
            // The alone sound is skipped if the out-of-range timer is already running.
            if (balloonController.bStateGlobal.CurrentTimeOutOfScreen <= 0)
            {
                FabricUtility.PlaySound("SFX_Girl_Alone");
            }
            PlayerController.IsDying = true;
            Messenger<PlayerController.InjureCause>.Invoke("there has been an injury of player or girl",
                PlayerController.InjureCause.SAT_TOO_LONG);
            Messenger.Invoke("die, girl! will reset after animation finishes");

        }
    }

	public override void Exit(BalloonController balloonController)
	{
		balloonController.rigidbody.useGravity 	= true;
		balloonController.rigidbody.isKinematic = false;
		balloonController.collider.isTrigger = false;
	}
}
