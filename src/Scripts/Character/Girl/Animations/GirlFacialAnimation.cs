using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each mood change fades the blend texture over the main texture, then copies the new face onto
/// the main texture and resets the weight to 0.
/// </summary>
public class GirlFacialAnimation : MonoBehaviour
{

	// animates the faces of the balloon mood facial animations

	// during mood transition, put AO-texture on top and make fade from 100 to 0, afterwards update
	// the AO texture for next transition


	private const string ID_Shader_BlendWeight = "_BlendWeight";
	private const string ID_Shader_BlendTex = "_BlendTex";
	private const string ID_Shader_MainTex = "_MainTex";

	
	// fading speed between facial animations
	public float fadingSpeed = 1.0f;

	private IStateBalloonMood lastMoodState;
	
	private Dictionary<string, UVTextureEntry> textureEntries;
	
	private Material faceMaterial;
	
	private float blendTexWidth;
	private float blendTexHeight;
	

	private void Start()
	{
		
		// get the face material
		foreach(Material material in renderer.materials)
		{
			// Unity adds an " (Instance)" suffix to the names of the copies that
			// renderer.materials hands out, so the bare asset name would not match. If no material
			// matches, faceMaterial stays null, and every later step uses it.
			if(material.name == "mat_GirlFace (Instance)")
			{
				// material found
				faceMaterial = material;
				break;
			}
		}

		// if no blending tex set, use the main texture
		if(faceMaterial.GetTexture(GirlFacialAnimation.ID_Shader_BlendTex) == null)
		{
			faceMaterial.SetTexture(GirlFacialAnimation.ID_Shader_BlendTex, 
			                        faceMaterial.GetTexture(GirlFacialAnimation.ID_Shader_MainTex));
		}
		
		// Cached once: every face offset below is computed against this size.
		blendTexWidth = faceMaterial.GetTexture(GirlFacialAnimation.ID_Shader_BlendTex).width;
		blendTexHeight = faceMaterial.GetTexture(GirlFacialAnimation.ID_Shader_BlendTex).height;
		
		XMLParser.ParseUVEntries (ref textureEntries, "girlFaces");
	
		// Start from the neutral face, with the main texture offset at (0, 0).
		OnPlayerDead();

	}
	
	
	private void OnEnable()
	{
		Messenger.AddListener("the player is now really dead", OnPlayerDead);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("the player is now really dead", OnPlayerDead);
	}

	
	private void Update()
	{
		// if mood state changed
		if(lastMoodState != God.GOD.GirlBallonController.CurrentJoyState)
		{
			// Unity's StopCoroutine(string) stops only coroutines that were started by name, so
			// the string overload below is needed. A fade cut short here never posts
			// end-face-blend.
			StopCoroutine("FadeFaceTexture");
			StartCoroutine("FadeFaceTexture", (God.GOD.GirlBallonController.CurrentJoyState) as IStateBalloonMood);
			lastMoodState = (God.GOD.GirlBallonController.CurrentJoyState) as IStateBalloonMood;
		}
	}


	private IEnumerator FadeFaceTexture(IStateBalloonMood joyState)
	{
		Messenger.Invoke("start-face-blend");
		
		float currentMixingFactor = 0.0f;
		
		// The indexer throws KeyNotFoundException when the mood's FacialAnimationID is not among
		// the parsed girlFaces entries.
		Vector2 textureCoordinate = TextureAtlas.ConvertToTextureCoordinates(textureEntries[joyState.FacialAnimationID].position, 
		                                                                     blendTexWidth, 
		                                                                     blendTexHeight);
		
		// set the blending texture to the right face orientation
		faceMaterial.SetTextureOffset(ID_Shader_BlendTex, textureCoordinate);
		

		// The factor grows before the test, so the first weight written is already one step and
		// 1.0 is never written. At fadingSpeed 1 and 60 fps, each step is about 0.017, so the fade
		// lasts about 60 frames.
		while((currentMixingFactor += Time.deltaTime*fadingSpeed) <= 1.0f)
		{
			faceMaterial.SetFloat(GirlFacialAnimation.ID_Shader_BlendWeight, currentMixingFactor);
			yield return null;
		}
		
		// In the same frame the new face moves onto the main texture and the weight drops to 0.
		// The visible face stays the same, and the blend texture is free for the next change.
		faceMaterial.SetTextureOffset(GirlFacialAnimation.ID_Shader_MainTex, textureCoordinate);
		faceMaterial.SetFloat(GirlFacialAnimation.ID_Shader_BlendWeight, 0.0f);

		Messenger.Invoke("end-face-blend");
	}
	
	
	private void OnPlayerDead()
	{
		// reset the facial material to be entirely in neutral pose
		faceMaterial.SetTextureOffset(ID_Shader_MainTex, Vector2.zero);
	}
	

}
