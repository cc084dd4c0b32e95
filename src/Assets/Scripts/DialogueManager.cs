/*
 * Shows dialogue text by moving a texture-atlas window on a plane and plays matching voice clips,
 * timing each line by its clip length. Start builds two lookup tables. One holds UV entries parsed
 * from "dialogueMap"; the other holds clips from every object tagged "Voice", keyed as "dialogue_"
 * plus the clip name. The public Play methods stop any running dialogue coroutine and start a new
 * one, which sends "a cutscene is active" first and "a cutscene is inactive" last. Ids are looked
 * up unchanged in both tables, so a voice only plays for ids that start with "dialogue_".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fabric;

public class DialogueManager : MonoBehaviour
{
    public GameObject dialoguePlane;
    public GameObject voiceObject;
    public Texture2D dialogueTexKeyboard;
    public Texture2D dialogueTexJoystick;

    Dictionary<string, UVTextureEntry> dialogueTable = new Dictionary<string, UVTextureEntry>();
    Dictionary<string, AudioClip> voiceTable = new Dictionary<string, AudioClip>();
    Material material;
    AudioComponent voiceSource;

    void Start()
    {
        if (dialoguePlane)
        {
            material = TextureAtlas.GetObjectMaterial(dialoguePlane);
            dialoguePlane.SetActive(false);
        }
        else
            Debug.LogWarning("WARNING:DialogueManager::Start:" + this.gameObject.name + ": Did not find dialogue plane");

        // The joystick or keyboard atlas is chosen once here; this class does not swap it again
        // later.
        if (material && God.GOD.JoystickConnected)
        {
            material.mainTexture = dialogueTexJoystick;
        }
        else if (material)
        {
            material.mainTexture = dialogueTexKeyboard;
        }

        if (voiceObject)
        {
            voiceSource = voiceObject.GetComponent<AudioComponent>();
        }
        else
        {
            Debug.LogWarning("WARNING:DialogueManager::Start:" + this.gameObject.name + ": Did not find voice audio object");
        }

        if (!voiceSource)
            Debug.LogWarning("WARNING:DialogueManager::Start:" + this.gameObject.name + ": Did not find voice audio source");

        GameObject[] voices = GameObject.FindGameObjectsWithTag("Voice");

        foreach (GameObject obj in voices)
        {
            VoiceContainer voiceContainer = obj.GetComponent<VoiceContainer>();
            if (voiceContainer)
            {
                foreach (AudioClip clip in voiceContainer.voiceList)
                {
                    // Clip names must be unique across all Voice containers, since Dictionary.Add
                    // throws on a duplicate key.
                    voiceTable.Add("dialogue_" + clip.name, clip);
                }
            }
            else
            {
                Debug.LogWarning("WARNING:DialogueManager::Start:" + this.gameObject.name + ": Did not find voice container");
            }
        }

        if (!XMLParser.ParseUVEntries(ref dialogueTable, "dialogueMap"))
            Debug.LogWarning("WARNING:DialogueManager::LoadDialogueFile:" + this.gameObject.name + ": loading dialogue file failed");
    }

    /// <summary>
    /// An unknown id only logs a warning and returns, leaving the plane as it was.
    /// </summary>
    public void ShowDialogueText(string id)
    {
        if (dialogueTable.ContainsKey(id))
        {
            TextureAtlas.ChangeTexturePosition(material, dialogueTable[id].position);
        }
        else
        {
            Debug.LogWarning("DialogueManager::ShowDialogueText:" + this.gameObject.name + ": dialogue id " + id + " not found");
            return;
        }

        dialoguePlane.SetActive(true);
    }

    public void HideDialogueText()
    {
        dialoguePlane.SetActive(false);
    }

    AudioClip GetDialogueVoice(string id)
    {
        if (voiceTable.ContainsKey(id))
        {
            return voiceTable[id];
        }

        return null;
    }

    void PlayDialogueVoice(string id)
    {
        AudioClip voiceClip = GetDialogueVoice(id);

        // Needs both a clip for the id and an AudioComponent; the sound then plays through the
        // "Voice" event on the BoyPlayerController object.
        if (voiceClip != null && voiceSource)
        {
            voiceSource.SetAudioClip(voiceClip);
            if(voiceSource._audioClip != null)
                FabricUtility.PlaySound("Voice", God.GOD.BoyPlayerController.gameObject);
        }
    }

    public void StopDialogueVoice()
    {
        FabricUtility.StopSound("Voice", God.GOD.BoyPlayerController.gameObject);
    }

    #region Dialogue playback
    /// <summary>
    /// The text stays up for the clip length plus hideTextTime, then hides, then WaitTime passes
    /// before the cutscene ends. For example, a 2.5 s clip with hideTextTime 0.5 and WaitTime 1
    /// shows text for 3 s and ends the cutscene 4 s after the start; an id without a clip shows
    /// text for hideTextTime alone.
    /// </summary>
    IEnumerator PlayDialogue(DialoguePair dialoguePair)
    {
        Messenger.Invoke("a cutscene is active");

        PlayDialogueVoice(dialoguePair.DialogueName);
        ShowDialogueText(dialoguePair.DialogueName);

        float secondsToWait = 0;

        AudioClip voice = GetDialogueVoice(dialoguePair.DialogueName);

        if (voice != null)
        {
            secondsToWait = voice.length;
        }

        yield return new WaitForSeconds(secondsToWait + God.GOD.Settings.settingsDialogue.hideTextTime);

        HideDialogueText();

        yield return new WaitForSeconds(dialoguePair.WaitTime);

        Messenger.Invoke("a cutscene is inactive");
    }

    /// <summary>
    /// Unlike PlayDialogue, the plane stays up between lines and each voice is stopped after its
    /// wait, so the text hides only after the last pair's WaitTime. An empty list sends both
    /// cutscene messages back to back.
    /// </summary>
    IEnumerator PlayDialogueContinous(List<DialoguePair> dialogues)
    {
        Messenger.Invoke("a cutscene is active");

        foreach (DialoguePair dialoguePair in dialogues)
        {
            PlayDialogueVoice(dialoguePair.DialogueName);
            ShowDialogueText(dialoguePair.DialogueName);

            float secondsToWait = 0;

            AudioClip voice = GetDialogueVoice(dialoguePair.DialogueName);

            if (voice != null)
            {
                secondsToWait = voice.length;
            }

            yield return new WaitForSeconds(secondsToWait + God.GOD.Settings.settingsDialogue.hideTextTime);

            StopDialogueVoice();

            yield return new WaitForSeconds(dialoguePair.WaitTime);
        }

        HideDialogueText();

        Messenger.Invoke("a cutscene is inactive");
    }

    /// <summary>
    /// Coroutines are started by name so StopCoroutine with the same string can cancel them. A
    /// coroutine stopped here never sends its closing "a cutscene is inactive" message, while the
    /// new one sends its own opening message.
    /// </summary>
    public void PlayDialogueScene(DialoguePair dialogue)
    {
        StopCoroutine("PlayDialogue");
        StopCoroutine("PlayDialogueContinous");
        StartCoroutine("PlayDialogue", dialogue);
    }

    public void PlayDialogueSequence(ref List<DialoguePair> dialogues)
    {
        StopCoroutine("PlayDialogue");
        StopCoroutine("PlayDialogueContinous");
        StartCoroutine("PlayDialogueContinous", dialogues);
    }

    /// <summary>
    /// Wraps one pair in a list so it takes the continuous path, which stops the voice after the
    /// line and hides the text only after WaitTime.
    /// </summary>
    public void PlayDialogueSceneContinous(DialoguePair dialogue)
    {
        List<DialoguePair> dialogues = new List<DialoguePair>();
        dialogues.Add(dialogue);

        StopCoroutine("PlayDialogue");
        StopCoroutine("PlayDialogueContinous");
        StartCoroutine("PlayDialogueContinous", dialogues);
    }
    #endregion
}
