/*
 * Plays named dialogues through the global dialogue manager. Awake pairs each name with the wait
 * time at the same index and uses 0 where the time list is shorter. In continous mode, Enter hands
 * the whole list over as one sequence. Otherwise each Enter plays the next single scene, and once
 * the last has played nothing more happens until Exit rewinds the list. TriggerExit hides the
 * dialogue text.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchableDialogue : Switchable {
  public bool continousPlaying = false;
  public List<string> dialogueNames;
  public List<float> waitTimesAfterDialogue;
  private int currentDialogue = 0;
  private List<DialoguePair> dialogues = new List<DialoguePair>();
  
  private void Awake() {
    dialogues.Clear();
    for (int i = 0; i < dialogueNames.Count; ++i)
    {
      DialoguePair pair = new DialoguePair();
      pair.DialogueName = dialogueNames[i];
      // Example: with three names and one wait time, the second and third dialogues wait 0.
      pair.WaitTime     = i < waitTimesAfterDialogue.Count ? waitTimesAfterDialogue[i] : 0 ;
      dialogues.Add(pair);
    }
  }
  
  public override void Enter()
  {
    if (continousPlaying)
    {
      God.GOD.DialogueManager.PlayDialogueSequence(ref dialogues);
    }
    else if (currentDialogue < dialogues.Count)
    {
      God.GOD.DialogueManager.PlayDialogueScene(dialogues[currentDialogue]);
      ++currentDialogue;
    }
  }
  
  public override void Exit() {
    currentDialogue = 0;
    base.Exit();
  }
  
  public override void TriggerExit() {
    God.GOD.DialogueManager.HideDialogueText();
    base.TriggerExit();
  }
}
