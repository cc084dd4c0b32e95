/*
 * Puts the girl into the not-playing mood when a death happens. Entry first asks for a mood UI
 * refresh. It then starts either the boy's death preparation, when he was strangled by the cage,
 * or the girl's death animation. It marks the player as dying and plays the boy death sound.
 * Dialogue follows only while the global state's out-of-range timer is zero or less.
 * PlayDeathDialogue plays a one-time line for the first death while sitting, or for the first
 * death outside sit and float, and saves level data after either. Otherwise it falls back to a
 * random feedback comment.
 */
using UnityEngine;

public sealed class StateBalloonMoodNotPlaying : IStateBalloonMood
{
    public StateBalloonMoodNotPlaying()
    {
        
    }
    public override void Enter(BalloonController balloonController)
    {
		Messenger.Invoke("update ingame mood ui");

        if (God.GOD.BoyPlayerController.CurrentInjureCause == PlayerController.InjureCause.STRANGLED_BY_CAGE)
        {
            Messenger<PlayerController.InjureBodypart>.Invoke("die, player! (prepare player for death)", 
            God.GOD.BoyPlayerController.CurrentInjureDirection);
        }
        else
        {
            Messenger.Invoke("die, girl! will reset after animation finishes");
        }

        // This is set after the death messages go out; the cling and sit states read the flag to
        // stop their normal behaviour.
        PlayerController.IsDying = true;
   
        FabricUtility.PlaySound("SFX_Boy_Death", God.GOD.BoyPlayerController.gameObject);

        if (balloonController.bStateGlobal.CurrentTimeOutOfScreen <= 0)
        {
            PlayDeathDialogue(balloonController);
        }
    }
    public override void Execute(BalloonController balloonController)
    {
    }
    public override void Exit(BalloonController balloonController)
    {
    }
    
    
    private void PlayDeathDialogue(BalloonController balloonController)
    {
        // On the first death while the girl sits, the line plays once and the flag is persisted
        // through WriteLevelData, so later loads skip it too.
        if (balloonController.CurrentMovementState is StateBalloonSit && !GlobalParameters.GirlDiedOnceAlone)
        {
            GlobalParameters.GirlDiedOnceAlone = true;
            God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_aw_001"));
            XMLFileWriter.WriteLevelData(false);
            return;
        }
        
        if ( 
            !(balloonController.CurrentMovementState is StateBalloonSit) 
            && !(balloonController.CurrentMovementState is StateBalloonFloat))
        {
            if(!GlobalParameters.GirlDiedOnceFall)
            {
                GlobalParameters.GirlDiedOnceFall = true;
                // Unity's integer Random.Range excludes the upper bound, so dialogue is 16 or 17,
                // which gives a two-digit suffix after the single "0".
                int dialogue = Random.Range(16, 18);
                God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_feat_0" + dialogue));
                XMLFileWriter.WriteLevelData(false);
                return;
            }
            else
            {
                PlayFeedbackComment();
                return;
            }
        }
        else
        {
            PlayFeedbackComment();
            return;
        }
    }
    
    private void PlayFeedbackComment()
    {
        // whichDialogue is 0 or 1 with even odds: branch 0 picks 3 to 7 behind a "00" prefix, and
        // branch 1 picks 13 to 15 behind a single "0", so both keys keep the same width.
        int whichDialogue = Random.Range(0, 2);
        int dialogue;
        if (whichDialogue == 0)
        {
            dialogue = Random.Range(3, 8);
            God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_feat_00" + dialogue));
        }
        else
        {
            dialogue = Random.Range(13, 16);
            God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_feat_0" + dialogue));
        }
        return;
    }
    
}
