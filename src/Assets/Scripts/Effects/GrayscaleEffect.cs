/*
 * Camera image effect: for each rendered frame it hands the ramp texture, offset and effect amount
 * to the base class material, then blits the source through it. StateBalloonGlobal writes
 * effectAmount from its out-of-range timer.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Grayscale")]
[ExecuteInEditMode]
public class GrayscaleEffect : ImageEffectBase
{
    public Texture textureRamp;
    public float rampOffset = 0.0f;
    /// <summary>
    /// StateBalloonGlobal sets this to timer divided by limit, a value from 0 to 1.
    /// </summary>
    public float effectAmount = 1.0f;
    
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetTexture("_RampTex", textureRamp);
        material.SetFloat("_RampOffset", rampOffset);
        material.SetFloat("_EffectAmount", effectAmount);
        Graphics.Blit(source, destination, material);
    }
}
