/*
 * Shows a menu button as a plane that displays one region of a shared texture atlas and tints
 * itself to match the button state. Setting UVName looks the key up in
 * GlobalParameters.MenuButtonsImageMap and moves the material's texture position through
 * TextureAtlas. An unknown key only logs a warning. Awake re-runs the setter with the serialized
 * key so the inspector value takes effect at startup. The appearance override maps the selected,
 * unselected and inactive states to three inspector colors.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class TriggerMenuButtonPlane : TriggerMenuButton {
    public string uvName;
    public Color defaultColor = Color.white;
    public Color activeColor  = new Color(1.0f, 79.0f / 255.0f, 97.0f / 255.0f);
    public Color inactiveColor = Color.gray;

    private void Awake()
    {
        UVName = uvName;
    }

    public string UVName 
    {	
      get { return uvName; }
      set { 
        uvName = value; 
        if (GlobalParameters.MenuButtonsImageMap.ContainsKey(uvName)) {
           // If the renderer property is null, the code falls back to GetComponent.
           // RequireComponent guarantees that a MeshRenderer is present.
           TextureAtlas.ChangeTexturePosition(renderer != null ? renderer.material :
	                                                       GetComponent<MeshRenderer>().material,
				              GlobalParameters.MenuButtonsImageMap[uvName].position);
		     } else {
		     	Debug.LogWarning("TriggerMenuButton::UVName:"+gameObject.name+": id " + uvName + " not found");
		     }
        }	
      }

    protected override void UpdateButtonAppearance()
    {
        // With no renderer there is nothing to tint, so state changes are ignored.
        if (renderer == null) {
            return;
        }
        switch (CurrentButtonState)
        {
        case ButtonState.SELECTED:
            renderer.material.color = activeColor;
            break;
        case ButtonState.UNSELECTED:
            renderer.material.color = defaultColor;
            break;
        case ButtonState.INACTIVE:
            renderer.material.color = inactiveColor;
            break;
        }
    }
}
