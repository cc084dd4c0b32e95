/*
 * Runs every frame beside the movement states and tracks the girl's distance from the boy. While
 * she is beyond maxDistanceToBoy and position changes aren't ignored, it plays one "too high" or
 * "alone" line. It also grows CurrentTimeOutOfScreen up to allowedTimeOutOfDistance and sends the
 * death message once the limit is passed. Back in range, the timer drains and the line flags
 * reset. The timer drives the camera grayscale amount, and the girl's z is pinned to zero each
 * frame. Other states read CurrentTimeOutOfScreen to decide whether to play sounds or dialogue.
 */
using UnityEngine;

public sealed class StateBalloonGlobal : FSMState<BalloonController>
{
    /// <summary>
    /// This is looked up once on Enter from the main camera; if it is null, the grayscale update is
    /// skipped.
    /// </summary>
    private GrayscaleEffect grayscaleEffect;
    public float CurrentTimeOutOfScreen { get; private set; }
    private Vector3 resetZPos = Vector3.zero;
    private bool tooHighVoicePlayed;
    private bool aloneVoicePlayed;
    
	public override void Enter(BalloonController balloonController)
	{
	    CurrentTimeOutOfScreen = 0f;
	    
	    grayscaleEffect = Camera.main.GetComponent<GrayscaleEffect>();
	    if (!grayscaleEffect)
	    {
	        Debug.Log("WARNING:StateBalloonGlobal::Enter: No GrayscaleEffect found");
	    }

	}

	public override void Execute(BalloonController balloonController)
	{
        // if distance greater than max distance
        if (!balloonController.IgnorePositionChange && 
            Vector3.Distance(God.GOD.BoyPlayerController.transform.position, balloonController.transform.position) >= 
            God.GOD.Settings.settingsGirl.maxDistanceToBoy)
        {
            // The height check comes first, so a girl who is both high and far away gets the "too
            // high" line.
            if (balloonController.transform.position.y - God.GOD.BoyPlayerController.transform.position.y >=
                God.GOD.Settings.settingsDialogue.tooHighRange)
            {
                // Both flags are set together, so only one of the two lines plays during a single
                // spell out of range.
                if (!tooHighVoicePlayed && !aloneVoicePlayed && !PlayerController.IsDying)
                {
                    tooHighVoicePlayed = true;
                    aloneVoicePlayed = true;
                    int dialogue = Random.Range(1, 6);
                    God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_th_00" + dialogue));
                }
            
            }
            else if (Mathf.Abs(God.GOD.BoyPlayerController.transform.position.x - 
                balloonController.transform.position.x) >= God.GOD.Settings.settingsDialogue.aloneRange)            
            {
                if (!aloneVoicePlayed && !tooHighVoicePlayed)
                {
                    {
                        // While she sits and has never died alone, the alone line is held back;
                        // the return also skips the timer, grayscale and z reset for this frame.
                        if (!GlobalParameters.GirlDiedOnceAlone && balloonController.CurrentMovementState is StateBalloonSit
                            && !PlayerController.IsDying)
                        {
                            return;
                        }

                        tooHighVoicePlayed = true;
                        aloneVoicePlayed = true;
                        int dialogue = Random.Range(3, 6);
                        God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_aw_00" + dialogue));
                    }
                }
            }
            CurrentTimeOutOfScreen += Time.deltaTime;
            
            // Example: with a limit of 3, a timer at 2.99 plus 0.02 gives 3.01, which is clamped
            // to 3 and the message sent. Each later frame out of range pushes it past 3 again and
            // resends the message.
            if (CurrentTimeOutOfScreen > God.GOD.Settings.settingsGirl.allowedTimeOutOfDistance)
            {
                CurrentTimeOutOfScreen = God.GOD.Settings.settingsGirl.allowedTimeOutOfDistance;
                Messenger.Invoke("the player is now really dead");
            }
        }
        else if (CurrentTimeOutOfScreen > 0f)
        {
            // The timer drains at the rate it grew, so 2 seconds out of range need about 2 seconds
            // back in range to clear.
            CurrentTimeOutOfScreen -= Time.deltaTime;
            if (CurrentTimeOutOfScreen < 0f)
            {
                CurrentTimeOutOfScreen = 0f;
            }

            // The voice flags reset only while the timer is still draining, which lets a line play
            // again on the next spell out of range.
            if (tooHighVoicePlayed)
            {
                tooHighVoicePlayed = false;
            }

            if (aloneVoicePlayed)
            {
                aloneVoicePlayed = false;
            }

        }

	    if (grayscaleEffect && God.GOD.Settings.settingsGirl.allowedTimeOutOfDistance > 0f)
	    {
            // Example: a timer of 1.5 against a limit of 3 gives 0.5; the positive-limit check
            // above keeps this from dividing by zero.
            grayscaleEffect.effectAmount = CurrentTimeOutOfScreen / God.GOD.Settings.settingsGirl.allowedTimeOutOfDistance;
	    }

        // prevent z-Position drift
	    if (!balloonController.IgnorePositionChange)
	    {
	        resetZPos.x = balloonController.transform.position.x;
	        resetZPos.y = balloonController.transform.position.y;
            resetZPos.z = 0f;
	        balloonController.transform.position = resetZPos;
	    }
	}

	public override void Exit(BalloonController balloonController)
	{
		
    }
}
