/*
 * Frozen state for a scripted bed pose. After the base freeze, entry moves the girl to the
 * "GirlSpawn" object and hides the object tagged "GirlBalloonMesh". It sets IgnorePositionChange
 * so the global state skips distance checks and the z reset, starts the first bed animation and
 * ignores collisions with the boy. While PlayRandomIdles is true, one of three idles plays every
 * timeBetweenRandomBedIdles seconds. Exit reverses these steps, then calls the base exit.
 */
using UnityEngine;

public sealed class StateBalloonSitOnBed : StateBalloonFreeze
{
    public bool PlayRandomIdles { get; set; }
    private GameObject balloonMesh;
    private float currentIdleCount;
    
    public override void Enter(BalloonController balloonController)
    {
        base.Enter(balloonController);


        var spawnPoint = GameObject.Find("GirlSpawn");

        // A missing spawn only logs a warning; the girl stays where she is.
        if (spawnPoint == null)
        {
            Debug.Log("WARNING: StateBalloonSitOnBed: Can't find GirlSpawn Object!");
        }
        else
        {
            balloonController.transform.position = spawnPoint.transform.position;
            balloonController.transform.rotation = spawnPoint.transform.rotation;
        }

        balloonMesh = GameObject.FindGameObjectWithTag("GirlBalloonMesh");
        if (balloonMesh == null)
        {
            Debug.Log("WARNING: StateBalloonSitOnBed: Can't find BalloonMesh!");
        }
        else
        {
            balloonMesh.active = false;
        }

        currentIdleCount = 0;
        balloonController.IgnorePositionChange = true;

        balloonController.AnimationBlend.InitialCRAnimation();
        PlayRandomIdles = true;

        Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.collider, true);

    }

    public override void Execute(BalloonController balloonController)
    {
        // The counter grows inside the condition and resets after each idle; setting
        // PlayRandomIdles to false pauses the idles without resetting the counter.
        if(PlayRandomIdles)
            if ((currentIdleCount += Time.deltaTime) >= God.GOD.Settings.settingsGirl.Animation.timeBetweenRandomBedIdles)
            {
                PlayRandomIdleAnimation(balloonController);
                currentIdleCount = 0;
            }

        base.Execute(balloonController);
    }

    public override void Exit(BalloonController balloonController)
    {
        if (balloonMesh != null)
        {
            balloonMesh.active = true;
        }

        balloonController.IgnorePositionChange = false;

        Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.collider, false);

        base.Exit(balloonController);
    }

    private void PlayRandomIdleAnimation(BalloonController balloonController)
    {
        // Below 0.33 picks idle1, below 0.66 picks idle2, and anything else picks idle3; for
        // example, 0.5 gives idle2.
        float chance = Random.Range(0f, 1f);
        string anim = string.Empty;
        if (chance < 0.33f)
        {
            anim = "cr_g_idle1";
        }
        else if (chance < 0.66f)
        {
            anim = "cr_g_idle2";
        }
        else
        {
            anim = "cr_g_idle3";
        }
        // This uses the girl controller from God.GOD instead of the balloonController argument.
        God.GOD.GirlBallonController.AnimationBlend.OnRandomSitOnBed(anim);
        
    }
}
