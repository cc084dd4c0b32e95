using UnityEngine;

/// <summary>
/// RenderSettingsCamera.cs
/// 
/// This script goes on all cameras and changes the render settings (e.g. fog, ...) depending on the camera
/// </summary>

[RequireComponent (typeof (Camera))]
public class RenderSettingsCamera : MonoBehaviour {

	public bool EnableFog;

	public float FogStartDistance;
	public float FogEndDistance;

	bool LastEnableFog;

	float LastFogStartDistance;
	float LastFogEndDistance;

	/// <summary>
	/// RenderSettings is global and shared by all cameras. The old values are saved here and
	/// restored in OnPostRender, so this camera's fog applies only to its own render.
	/// </summary>
	void OnPreRender () {

		LastEnableFog				= RenderSettings.fog;

		LastFogStartDistance		= RenderSettings.fogStartDistance;
		LastFogEndDistance			= RenderSettings.fogEndDistance;

		RenderSettings.fog			= EnableFog;

		RenderSettings.fogStartDistance	= FogStartDistance;
		RenderSettings.fogEndDistance	= FogEndDistance;

	}

	/// <summary>
	/// Must restore exactly what OnPreRender saved, or the next camera inherits this camera's fog.
	/// </summary>
	void OnPostRender () {

		RenderSettings.fog			= LastEnableFog;

		RenderSettings.fogStartDistance	= LastFogStartDistance;
		RenderSettings.fogEndDistance	= LastFogEndDistance;

	}

}
