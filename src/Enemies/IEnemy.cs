/*
 * Base for enemies: registers with the shared EnemyManager, is switched on or off by distance
 * through Watch, and drops its collider when the player death message arrives.
 */
using UnityEngine;

public abstract class IEnemy : MonoBehaviour
{
    protected static EnemyManager enemyManager;

    protected void Start()
    {
        enemyManager = God.GOD.EnemyManager;
        enemyManager.Add(this);
    }

    void OnEnable()
    {
        // Turns the collider back on after OnPlayerDies.
        this.collider.enabled = true;
        Messenger<PlayerController.InjureBodypart>.AddListener("die, player! (prepare player for death)", OnPlayerDies);
    }

    void OnDisable()
    {
        Messenger<PlayerController.InjureBodypart>.RemoveListener("die, player! (prepare player for death)", OnPlayerDies);
    }

    void OnDestroy()
    {
        enemyManager.Remove(this);
    }

    public void Watch(PlayerController playerController)
    {
        Debug.Log(Vector3.Distance(playerController.transform.position, this.transform.position));
        // Inactive enemies get no Update, but the manager still calls this, so they come back once
        // within DisableAtDistance.
        if (Vector3.Distance(playerController.transform.position, this.transform.position) > God.GOD.Settings.settingsEnemies.DisableAtDistance)
            this.gameObject.active = false;
        else
            this.gameObject.active = true;
    }

    protected virtual void OnPlayerDies(PlayerController.InjureBodypart injureBodypart)
    {
        this.collider.enabled = false;
    }
}
