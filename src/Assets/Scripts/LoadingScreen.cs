/*
 * Shows a percentage in digit planes while a scene loads asynchronously. The scene name is
 * GlobalParameters.TransferParameter, with "mainMenu" used when it is null. Start sets every digit
 * to "num0" and starts the load; each Update redraws the digits from the load progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreen : MonoBehaviour {

    public List<GameObject> percentDigit;

    private AsyncOperation loadingHandle;

    IEnumerator Start()
    {
        for (int i = 0; i < percentDigit.Count; i++)
        {
            // Every digit plane shows "num0" before the load begins.
            TextureAtlas.ChangeTexturePosition(percentDigit[i].renderer.material, GlobalParameters.IngameUIImageMap["num" + 0].position);
        }

        if (GlobalParameters.TransferParameter == null)
        {
            GlobalParameters.TransferParameter = "mainMenu";
        }

        // Whatever object is stored in TransferParameter is cast to string as the scene name.
        loadingHandle = Application.LoadLevelAsync((string)GlobalParameters.TransferParameter);
        yield return loadingHandle;
    }

    void Update()
    {
        // Progress is turned into a whole percentage, e.g. 0.9 gives 90; once the load is done the
        // digits are not redrawn.
        if (!loadingHandle.isDone)
            SetPercentDigits(Convert.ToInt32(loadingHandle.progress * 100));
    }

    private void SetPercentDigits(int number)
    {
        for(int i = 0; i < percentDigit.Count; i++)
        {
            int uiNum = NumberFunctions.GetDigit(i, number);
            TextureAtlas.ChangeTexturePosition(percentDigit[i].renderer.material, GlobalParameters.IngameUIImageMap["num" + uiNum].position);
        }
    }
}
