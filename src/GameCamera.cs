/*
 * Turns off depth texture generation on this camera. Whenever the global quality level changes, it
 * reconfigures the dynamic shadow renderer among its children. Levels 0 and 1 enable it at 512 by
 * 512 with 4x and 1x multisampling, level 2 disables it, and any other level is only logged.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	/// <summary>
	/// Starts at -1, which no quality level matches, so the first Update always applies the current
	/// setting.
	/// </summary>
	int oldQualityLevel = -1;
	void Awake ()
	{
		Camera cameraMain = GetComponent<Camera>();
		cameraMain.depthTextureMode = DepthTextureMode.None;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (oldQualityLevel != dorveno.wboglobal.GData.m_qualityLevel) 
		{
			oldQualityLevel = dorveno.wboglobal.GData.m_qualityLevel;
			Debug.Log("Set render quality:" +oldQualityLevel);
			
			if (oldQualityLevel == 0)
			{				
				// Passing true also searches inactive children, so a later change can still find
				// the renderer after level 2 has deactivated it.
				var shadows = gameObject.GetComponentInChildren<DynamicShadowProjector.ShadowTextureRenderer>(true);
				shadows.gameObject.SetActive(true);
				shadows.textureWidth = 512;
				shadows.textureHeight = 512;
				shadows.multiSampling = DynamicShadowProjector.ShadowTextureRenderer.TextureMultiSample.x4;
			}
			
			if (oldQualityLevel == 1)
			{
				var shadows = gameObject.GetComponentInChildren<DynamicShadowProjector.ShadowTextureRenderer>(true);
				shadows.gameObject.SetActive(true);
				shadows.textureWidth = 512;
				shadows.textureHeight = 512;
				shadows.multiSampling = DynamicShadowProjector.ShadowTextureRenderer.TextureMultiSample.x1;

			
			}
			
			if (oldQualityLevel == 2)
			{
				var shadows = gameObject.GetComponentInChildren<DynamicShadowProjector.ShadowTextureRenderer>(true);
				shadows.gameObject.SetActive(false);
			}
		}
	}
}
