/*
 * Runs a door guard that reacts to CollisionObserver children: Start registers it with each one,
 * and their trigger events arrive in Callback. Entering or leaving the trigger with the aggressive
 * ID swaps between the aggro and idle animations and sounds. Entering the attack trigger with the
 * sword costs one health and starts an invincibility window that Update counts down, while player
 * contact pushes the boy back. At zero health it plays death, and after a configured delay a
 * coroutine spawns particles, disables the door's collider and removes the guard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Doorkeeper : MonoBehaviour, ISObserverSubject<CollisionObserverState, System.String>
{
    /// <summary>
    /// Two sword hits kill it, each at least invincibleTime after the one before.
    /// </summary>
    int health = 2;

    /// <summary>
    /// Sender IDs of the observing triggers, followed by animation clip names.
    /// </summary>
    private const string ID_TRIGGER_agressive = "TRIGGER_AGRESSIVE";
    private const string ID_TRIGGER_attack = "TRIGGER_ATTACK";
    private const string ID_e_doorkeeper_aggro = "e_doorkeeper_aggro";
    private const string ID_e_doorkeeper_hurt = "e_doorkeeper_hurt";
    private const string ID_e_doorkeeper_idle = "e_doorkeeper_idle";
    private const string ID_e_doorkeeper_death = "e_doorkeeper_death";

    private new Animation animation;
    /// <summary>
    /// Found by the scene name "coll_door"; its collider is switched off on death.
    /// </summary>
    private GameObject doorCollider;
    /// <summary>
    /// Once set, Callback ignores every event.
    /// </summary>
    private bool dead = false;

    private float currentInvincibleTime = 0;
    private bool invincible = false;

    void Start()
    {
        if ((animation = GetComponent<Animation>()) == null)
        {
            Debug.Log("WARNING:Doorkeeper::Start:" + gameObject.name + ": Found no animation script on object");
        }

        CollisionObserver[] observer = GetComponentsInChildren<CollisionObserver>();
        if (observer.Length == 0)
        {
            Debug.Log("WARNING:Doorkeeper::Start:" + gameObject.name + ": Found CollisionObserver on child objects");
        }
        foreach (CollisionObserver collObserver in observer)
        {
            collObserver.AddObserver(this);
        }
        // Queued so idle starts after whatever clip is playing.
        animation.CrossFadeQueued(Doorkeeper.ID_e_doorkeeper_idle);

        doorCollider = GameObject.Find("coll_door");

        // Spawned at the prefab's own position and removed after 10 seconds.
        GameObject bad = Instantiate(God.GOD.Settings.settingsEnemies.settingsDoorkeeper.transformParticles,
                                                               God.GOD.Settings.settingsEnemies.settingsDoorkeeper.transformParticles.transform.position,
                                                               Quaternion.identity) as GameObject;

        Destroy(bad, 10f);
    }

    private void OnEnable()
    {
        Messenger.AddListener("the player is now really dead", OnPlayerDead);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("the player is now really dead", OnPlayerDead);
    }

    public void Callback(string sender, CollisionObserverState observableObject, string message)
    {
        if (!dead &&
            sender == Doorkeeper.ID_TRIGGER_agressive &&
            observableObject == CollisionObserverState.TRIGGER_ENTER &&
            !animation.IsPlaying(Doorkeeper.ID_e_doorkeeper_aggro))
        {
            FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Idle");
            FabricUtility.PlaySound("SFX_Enemy_Doorkeeper_Aggro");
            animation.CrossFade(Doorkeeper.ID_e_doorkeeper_aggro);
        }
        else if (!dead &&
            sender == Doorkeeper.ID_TRIGGER_agressive &&
            observableObject == CollisionObserverState.TRIGGER_EXIT)
        {
            FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Aggro");
            FabricUtility.PlaySound("SFX_Enemy_Doorkeeper_Idle");
            animation.CrossFade(Doorkeeper.ID_e_doorkeeper_idle);
        }

        if (!dead &&
            sender == Doorkeeper.ID_TRIGGER_attack &&
            observableObject == CollisionObserverState.TRIGGER_ENTER)
        {
            // Sword hits during invincibility are ignored, but player contact still pushes even
            // then.
            if (message == "SwordCollider" && !invincible)
            {
                FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Idle");
                FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Aggro");
                FabricUtility.PlaySound("SFX_Enemy_Doorkeeper_Hurt");
                animation.CrossFade(Doorkeeper.ID_e_doorkeeper_hurt);
                health--;
                invincible = true;
                currentInvincibleTime = 0;
            }
            else if (message == "Player")
            {
                Messenger.Invoke("decrease mood");
                God.GOD.BoyPlayerController.PushFromEnemy(God.GOD.Settings.settingsEnemies.settingsDoorkeeper.ForceDamagePushback,this.transform.position);
            }

            // Runs for any enter on the attack trigger: health 2 to 1 queues aggro after the hurt
            // clip, and the next allowed hit reaches 0 and queues death.
            if (health <= 0)
            {
                FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Idle");
                FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Aggro");
                FabricUtility.PlaySound("SFX_Enemy_Doorkeeper_Death");
                animation.CrossFadeQueued(Doorkeeper.ID_e_doorkeeper_death);
                StartCoroutine(KillInSeconds(God.GOD.Settings.settingsEnemies.settingsDoorkeeper.timeToKill));
                // Set right away, so no event counts while the kill delay runs.
                dead = true;
            }
            else
            {
                animation.CrossFadeQueued(Doorkeeper.ID_e_doorkeeper_aggro);
            }
        }
    }

    public void Update()
    {
        if (invincible)
        {
            // Adds the frame time and clears invincibility once the sum reaches the configured
            // time.
            if ((currentInvincibleTime += Time.deltaTime) >= God.GOD.Settings.settingsEnemies.settingsDoorkeeper.invincibleTime)
            {
                invincible = false;
            }
        }
    }


    IEnumerator KillInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        GameObject bad = Instantiate(God.GOD.Settings.settingsEnemies.settingsDoorkeeper.dieParticleSystem,
                                                               God.GOD.Settings.settingsEnemies.settingsDoorkeeper.dieParticleSystem.transform.position,
                                                               Quaternion.identity) as GameObject;

        // The particles live timeToKill seconds, the same setting as the delay before this.
        Destroy(bad, God.GOD.Settings.settingsEnemies.settingsDoorkeeper.timeToKill);
        doorCollider.collider.enabled = false;
        // Removes the guard at once rather than at the end of the frame.
        DestroyImmediate(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Stops the looping sounds once the player has died.
    /// </summary>
    private void OnPlayerDead()
    {
        FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Idle");
        FabricUtility.StopSound("SFX_Enemy_Doorkeeper_Aggro");
    }
}
