/*
 * Holds one set of reflection probe settings shared by a group of probes. Each CubemapperProbe in
 * Group mode takes this group's customSettings by reference when it syncs, so edits here reach
 * every such probe on its next sync.
 */
using UnityEngine;

namespace Cubemapper
{
	[ExecuteInEditMode]
	public class CubemapperGroup : MonoBehaviour
	{
		public enum ProbeActions{BakeSelectedToFile, SelectAllProbes, UnselectAllProbes};
		public ProbeActions probeAction;

		[SerializeField]
		public ReflectionProbeSettings customSettings;

		public CubemapperGroup()
		{
		}

		/// <summary>
		/// Copies newSetting into customSettings field by field, first creating it if it is null.
		/// The group keeps its own instance rather than taking the caller's. A null newSetting
		/// throws at the first read.
		/// </summary>
		public void MatchSettings(ReflectionProbeSettings newSetting)
		{
			if(customSettings == null) customSettings = new ReflectionProbeSettings();

			customSettings.mode = newSetting.mode;
			customSettings.customBakedTexture = newSetting.customBakedTexture;
			customSettings.refreshMode = newSetting.refreshMode;
			customSettings.timeSlicingMode = newSetting.timeSlicingMode;
			customSettings.boxProjection = newSetting.boxProjection;
			customSettings.blendDistance = newSetting.blendDistance;
			customSettings.importance = newSetting.importance;
			customSettings.intensity = newSetting.intensity;
			customSettings.resolution = newSetting.resolution;
			customSettings.hdr = newSetting.hdr;
			customSettings.shadowDistance = newSetting.shadowDistance;
			customSettings.clearFlags = newSetting.clearFlags;
			customSettings.backgroundColor = newSetting.backgroundColor;
			customSettings.cullingMask = newSetting.cullingMask;
			customSettings.useOcclusionCulling = newSetting.useOcclusionCulling;
			customSettings.nearClipPlane = newSetting.nearClipPlane;
			customSettings.farClipPlane = newSetting.farClipPlane;
		}
	}
}
