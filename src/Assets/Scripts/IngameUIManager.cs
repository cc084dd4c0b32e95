/*
 * Draws the in-game HUD by moving texture-atlas offsets on plane materials. Image names are looked
 * up in GlobalParameters.IngameUIImageMap. Start caches the materials and animations and draws the
 * first state. After that the HUD changes only through Messenger events: score events redraw the
 * digit and major-coin images, mood events pick a mood image and animation, and super-mode events
 * store a progress image that Update applies. Blink events make Update flash the super-mode image
 * between that progress image and "progUp_0".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ingame UI manager.
/// </summary>
public class IngameUIManager : MonoBehaviour {
    
    public GameObject moodPlane;
    public GameObject superModePlane;
    public GameObject majorSymbolPlane;
    public GameObject minorSymbolPlane;
    public GameObject girlArrowPlane;
    public List<GameObject> minorCountDigits;
    public List<GameObject> scoreDigits;
    public GameObject arrowTexture;

    private Material moodMaterial;
    private Material superModeMaterial;
    private Material minorSymbolMaterial;
    private Material majorSymbolMaterial;
    private Material girlArrowMaterial;

    /// <summary>
    /// Target image for the super-mode plane, set by the up and down progress messages and drawn by
    /// Update.
    /// </summary>
    private string currentSuperProgressImage;
    private int currentSuperProgress;
    /// <summary>
    /// Progress value last drawn; Update redraws only when currentSuperProgress differs from it,
    /// not every frame.
    /// </summary>
    private int lastSuperProgress;

    // used to blink ui (eg if player is invincible in superMode)
    private float lastBlinkTime;
    /// <summary>
    /// Grows only while blinking. The image toggles whenever it passes lastBlinkTime by
    /// blinkingInterval: with an interval of 0.2, that happens on the first frames at or after 0.2,
    /// 0.4 and so on.
    /// </summary>
    private float currentBlinkTime;
    private bool blink;
    /// <summary>
    /// True while the alternate "progUp_0" image is showing, so the progress image can be restored
    /// when blinking stops.
    /// </summary>
    private bool switchedBlinkImage;

    private Animation moodPlaneAnimation;
    private Animation superModeAnimation;
    private Animation majorSymbolAnimation;

    public AnimationClip moodMotivatedAnimationClip;
    public AnimationClip moodEnthusiasticAnimationClip;
    public AnimationClip moodGrumpyAnimationClip;
    public AnimationClip moodDeathAnimationClip;
    public AnimationClip majorSymbolAnimationClip;
    public AnimationClip majorSymbolFinishAnimationClip;
    /// <summary>
    /// False until the first mood update, which sets the image without playing clips; every later
    /// mood update also animates.
    /// </summary>
    private bool initialized = false;

    private List<Material> minorCountMaterials = new List<Material>();
    private List<Material> scoreDigitMaterials = new List<Material>();

    private void Start()
    {
        // save materials
        moodMaterial = TextureAtlas.GetObjectMaterial(moodPlane);
        superModeMaterial = TextureAtlas.GetObjectMaterial(superModePlane);
        majorSymbolMaterial = TextureAtlas.GetObjectMaterial(majorSymbolPlane);
        minorSymbolMaterial = TextureAtlas.GetObjectMaterial(minorSymbolPlane);
        girlArrowMaterial = TextureAtlas.GetObjectMaterial(girlArrowPlane);

        // collect animations
        if ((moodPlaneAnimation = moodPlane.GetComponent<Animation>()) == null) Debug.LogWarning("IngameUIManager::Start: " + gameObject.name + "no Animation Component on moodPlane");
        if ((superModeAnimation = superModePlane.GetComponent<Animation>()) == null) Debug.LogWarning("IngameUIManager::Start: " + gameObject.name + "no Animation Component on superModePlane");
        if ((majorSymbolAnimation = majorSymbolPlane.GetComponent<Animation>()) == null) Debug.LogWarning("IngameUIManager::Start: " + gameObject.name + "no Animation Component on majorSymbolPlane");

        // collect materials for score digits and mounts
        foreach (GameObject go in minorCountDigits)
        {
            minorCountMaterials.Add(TextureAtlas.GetObjectMaterial(go));
        }
        foreach (GameObject go in scoreDigits)
        {
            scoreDigitMaterials.Add(TextureAtlas.GetObjectMaterial(go));
        }

        // initialize ui
        InitializeUI(Application.loadedLevel);
    }


    #region Messages

    private void OnEnable()
    {
        Messenger.AddListener("update ingame mood ui", OnUpdateMoodUI);
        Messenger.AddListener("update ingame score ui", OnUpdateScoreUI);
        Messenger<int>.AddListener("update super mode up ui", OnUpdateSuperUp);
        Messenger<int>.AddListener("update super mode down ui", OnUpdateSuperDown);
        Messenger.AddListener("blink! (player is invincible)", OnBlink);
        Messenger.AddListener("major coin collected", OnMajorCoinCollected);
    }


    private void OnDisable()
    {
        Messenger.RemoveListener("update ingame mood ui", OnUpdateMoodUI);
        Messenger.RemoveListener("update ingame score ui", OnUpdateScoreUI);
        Messenger<int>.RemoveListener("update super mode up ui", OnUpdateSuperUp);
        Messenger<int>.RemoveListener("update super mode down ui", OnUpdateSuperDown);
        Messenger.RemoveListener("blink! (player is invincible)", OnBlink);
        Messenger.RemoveListener("major coin collected", OnMajorCoinCollected);
    }

    #endregion

    private void InitializeUI(int levelNumber)
    {
        // mood
        SetImage(moodMaterial, "state2");
        // super
        SetImage(superModeMaterial, "progUp_0");
        // major
        SetImage(majorSymbolMaterial, "major0_3");
        // arrow
        SetImage(girlArrowMaterial, "arrow");

        switch (levelNumber)
        {
            case 2: // ice
                SetImage(minorSymbolMaterial, "minor_candy");
                break;
            case 3: // forest
                SetImage(minorSymbolMaterial, "minor_nut");
                break;
        }
        // minor count + score
        OnUpdateScoreUI();
    }

    private void Update()
    {
        // toggle blink image
        if (blink)
        {
            currentBlinkTime += Time.deltaTime;
            // Reads the interval from God.GOD, so it needs a God in the scene while blinking.
            if (currentBlinkTime >= lastBlinkTime + God.GOD.Settings.settingsIngameUI.blinkingInterval)
            {
                BlinkSuperModeImage();
            }
        }
        else if (switchedBlinkImage)
        {
            SetImage(superModeMaterial, currentSuperProgressImage);
            switchedBlinkImage = false;
        }
        else
        {
            // update normal image
            UpdateSuperModeImage();
        }
    }

    /// <summary>
    /// A null material or an image name missing from IngameUIImageMap only logs a warning and
    /// leaves the plane unchanged.
    /// </summary>
    private void SetImage(Material mat, string name)
    {
        if (mat)
        {
            if (GlobalParameters.IngameUIImageMap.ContainsKey(name))
                TextureAtlas.ChangeTexturePosition(mat, GlobalParameters.IngameUIImageMap[name].position);
            else
                Debug.LogWarning("WARNING:IngameUIManager::SetImage:" + gameObject.name + ": Did not find image " + name);
        }
        else
        {
            Debug.LogWarning("WARNING:IngameUIManager::SetImage:" + gameObject.name + ": Did not find material");

        }
    }

    private void BlinkSuperModeImage()
    {
        if (switchedBlinkImage)
        {
            SetImage(superModeMaterial, currentSuperProgressImage);
            switchedBlinkImage = false;
        }
        else
        {
            SetImage(superModeMaterial, "progUp_0");
            switchedBlinkImage = true;
        }
        // Measuring the next interval from this toggle rather than from a fixed grid lets a late
        // frame push back every later toggle.
        lastBlinkTime = currentBlinkTime;
    }

    private void UpdateSuperModeImage()
    {
        if (lastSuperProgress != currentSuperProgress)
        {
            SetImage(superModeMaterial, currentSuperProgressImage);
            lastSuperProgress = currentSuperProgress;
        }
    }

    #region Messages

    private void OnUpdateScoreUI()
    {
        int score = God.GOD.LevelScoreManager.CurrentScore;
        // Minor coins are read from the ScoreManager game count named "Coin".
        int minorCount = God.GOD.LevelScoreManager.GetGameCount("Coin");
        int majorCount = God.GOD.LevelScoreManager.MajorCount.NormalCount + God.GOD.LevelScoreManager.MajorCount.SuperModeCount;

        // numbers
        for (int i = 0; i < minorCountMaterials.Count; i++)
        {
            // Each slot i shows digit i of the value as returned by NumberFunctions.GetDigit, as
            // the image "num0" to "num9".
            string name =  "num" + NumberFunctions.GetDigit(i, minorCount);
            SetImage(minorCountMaterials[i], name);
        }
        for (int i = 0; i < scoreDigitMaterials.Count; i++)
        {
            string name = "num" + NumberFunctions.GetDigit(i, score);
            SetImage(scoreDigitMaterials[i], name);
        }

        // major count symbol
        switch (majorCount)
        {
            case 0:
                SetImage(majorSymbolMaterial, "major0_3");
                break;
            case 1:
                SetImage(majorSymbolMaterial, "major1_3");
                break;
            case 2:
                SetImage(majorSymbolMaterial, "major2_3");
                break;
            case 3:
                SetImage(majorSymbolMaterial, "major3_3");
                break;
        }
    }

    private void OnUpdateMoodUI()
    {
        // mood symbol
        if (God.GOD.GirlBallonController.CurrentJoyState is StateBalloonMoodEnthusiastic)
        {
            if (moodEnthusiasticAnimationClip && initialized)
            {
                moodPlaneAnimation.Play(moodEnthusiasticAnimationClip.name);
                // The same clip is played on the super-mode plane, so both planes move together.
                superModeAnimation.Play(moodEnthusiasticAnimationClip.name);
            }
            SetImage(moodMaterial, "state3");
        }
        else if (God.GOD.GirlBallonController.CurrentJoyState is StateBalloonMoodMotivated)
        {
            if (moodMotivatedAnimationClip && initialized)
            {
                moodPlaneAnimation.Play(moodMotivatedAnimationClip.name);
                superModeAnimation.Play(moodMotivatedAnimationClip.name);
            }
            SetImage(moodMaterial, "state2");
        }
        else if (God.GOD.GirlBallonController.CurrentJoyState is StateBalloonMoodGrumpy)
        {
            if (moodGrumpyAnimationClip && initialized)
            {
                moodPlaneAnimation.Play(moodGrumpyAnimationClip.name);
                superModeAnimation.Play(moodGrumpyAnimationClip.name);
            }
            SetImage(moodMaterial, "state1");
        }
        else // death
        {
            if (moodDeathAnimationClip && initialized)
            {
                moodPlaneAnimation.Play(moodDeathAnimationClip.name);
                superModeAnimation.Play(moodDeathAnimationClip.name);
            }
            SetImage(moodMaterial, "state0");
        }

        if (!initialized)
        {
            initialized = true;
        }
    }

    private void OnUpdateSuperUp(int progress)
    {
        // For example, progress 4 gives "progUp_4"; Update draws it on the next frame where the
        // progress number differs from the last one drawn.
        currentSuperProgressImage = "progUp_" + progress;
        currentSuperProgress = progress;
    }
    private void OnUpdateSuperDown(int progress)
    {
        currentSuperProgressImage = "progDown_" + progress;
        currentSuperProgress = progress;
    }


    private void OnBlink()
    {
        // Each message flips blinking, so the start and stop messages have to come in pairs.
        blink = !blink;
    }


    private void OnMajorCoinCollected()
    {
        int majorCount = God.GOD.LevelScoreManager.MajorCount.NormalCount + God.GOD.LevelScoreManager.MajorCount.SuperModeCount;
        // With OverallAmountMajorCoins of 3, a count of 2 plays the finish clip, while counts 0
        // and 1 play the normal clip.
        if (majorCount >= God.GOD.LevelScoreManager.OverallAmountMajorCoins - 1)
        {
            if (majorSymbolFinishAnimationClip)
            {
                majorSymbolAnimation.Play(majorSymbolFinishAnimationClip.name);
            }
        }
        else
        {
            if (majorSymbolAnimationClip)
            {
                majorSymbolAnimation.Play(majorSymbolAnimationClip.name);
            }
        }
    }

    #endregion
}
