/*
 * Shows a static menu label from one atlas region, chosen by a string key with the same lookup as
 * the plane buttons. Awake caches the MeshRenderer, applies the default tint, and then re-runs the
 * UVName setter with the serialized key.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class TriggerMenuLabel : MonoBehaviour {
    public string uvName;
    protected MeshRenderer meshRenderer;
    public Color defaultColor = Color.white;

    public string UVName 
    {	
      get { return uvName; }
      set {
		uvName = value;  
		if (GlobalParameters.MenuButtonsImageMap.ContainsKey(uvName)) {
       TextureAtlas.ChangeTexturePosition(meshRenderer != null ? meshRenderer.material :
	                                                             GetComponent<MeshRenderer>().material,
				    GlobalParameters.MenuButtonsImageMap[uvName].position);
		} else {
			Debug.LogWarning("TriggerMenuButton::UVName:"+gameObject.name+": id " + uvName + " not found");
		}
      }	
    }

    private void Awake()
    {
       // The renderer is cached before the setter runs, so the setter uses the cached renderer and
       // skips its GetComponent fallback.
       this.meshRenderer = GetComponent<MeshRenderer>();
       this.meshRenderer.material.color = defaultColor;
       UVName = uvName;
    }
}
