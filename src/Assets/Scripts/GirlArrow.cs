/*
 * Shows an arrow on a ring around its parent that points toward the girl when she is far from the
 * boy, and hides it otherwise. Each frame, Update checks the balloon and player states and the
 * distance. It then places the arrow at minRadius along the flattened direction and turns it about
 * z. Enabling the object and the "the player is now really dead" message both hide the arrow until
 * the next Update.
 */
using UnityEngine;

public class GirlArrow : MonoBehaviour
{
    float maxRadius;
    Camera mainCamera;

    bool active = false;
    bool justSpawned = false;

    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        justSpawned = true;
    }

    void OnEnable()
    {
        Messenger.AddListener("the player is now really dead", OnReset);

        OnGirlVisible();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("the player is now really dead", OnReset);
    }

    void OnReset()
    {
        OnGirlVisible();
    }

    void Update()
    {
        if(God.GOD.GirlBallonController.CurrentMovementState != God.GOD.GirlBallonController.bStateCling
            && God.GOD.BoyPlayerController.FSM.CurrentState != God.GOD.BoyPlayerController.pStateDying
            && God.GOD.GirlBallonController.CurrentMovementState != God.GOD.GirlBallonController.bStateSitOnBed // do not show the indicator if the girl sits on the bed
            && God.GOD.BoyPlayerController.directionToGirl.magnitude >= God.GOD.Settings.settingsBoy.girlArrowSettings.showArrowDistance)
        {
            OnGirlInvisible();

            // position
            Vector3 position = God.GOD.BoyPlayerController.directionToGirl;
            position.z = 0;
            position.Normalize();
            // Only x and y are kept. For example, (3, 4, 7) normalizes to (0.6, 0.8, 0), so with
            // minRadius 2 the arrow sits at local (1.2, 1.6, 0).
            transform.localPosition = Vector3.zero + position * God.GOD.Settings.settingsBoy.girlArrowSettings.minRadius;

            // rotation
            Vector3 pointOnBoy = God.GOD.BoyPlayerController.transform.position;
            Vector3 pointOnGirl = God.GOD.GirlBallonController.transform.position;
            float angle = Mathf.Rad2Deg * Mathf.Atan2(pointOnBoy.y - pointOnGirl.y, pointOnBoy.x - pointOnGirl.x);
            // With the girl directly right of the boy, Atan2(0, -1) gives 180, so the arrow turns
            // 270 degrees about z.
            transform.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
        }
        else
        {
            OnGirlVisible();    // don't display arrow if girl is near enough
        }
    }

    /// <summary>
    /// Named for the girl: when she is visible the arrow is hidden, and OnGirlInvisible shows it.
    /// </summary>
    void OnGirlVisible()
    {
        renderer.enabled = false;
    }

    void OnGirlInvisible()
    {
        renderer.enabled = true;
    }

}
