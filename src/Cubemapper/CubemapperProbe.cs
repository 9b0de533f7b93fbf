/*
 * Drives a Unity ReflectionProbe on the same GameObject from a ReflectionProbeSettings object. In
 * edit mode each render calls SyncProbeSettings, which picks the group's settings or this probe's
 * own. It then adds a ReflectionProbe if one is missing and copies the mode and the other fields
 * onto it. OnDrawGizmos separately draws the probe's box when showBoundingBoxGizmo is set.
 */
using UnityEngine;

namespace Cubemapper
{
	[ExecuteInEditMode]
	public class CubemapperProbe : MonoBehaviour
	{
		public enum ProbeSettingsMode{Group, Custom};
		public ProbeSettingsMode settingsMode;

		public CubemapperGroup group;

		[SerializeField]
		public ReflectionProbeSettings customSettings;

		[SerializeField]
		public ReflectionProbeSettings settings;
		public bool showBoundingBoxGizmo;

		private ReflectionProbe probe;

		public CubemapperProbe()
		{
			
		}

		/// <summary>
		/// Just handles the bounding box gizmo, nothing else.
		/// </summary>
		void OnDrawGizmos()
		{
			if(!showBoundingBoxGizmo) {return;}

			probe = GetComponent<ReflectionProbe>();
			// Nothing is drawn when there is no ReflectionProbe or its box has zero size. The cube
			// sits at the probe's center plus the object's world position.
			if(probe == null || probe.size == Vector3.zero) {return;}

			Gizmos.color = new Color(1.0f, 0.8980392f, 0.5803922f, 0.5019608f);
			Gizmos.DrawWireCube(probe.center + transform.position, probe.size);
		}

		void OnEnable()
		{
			
		}

		/// <summary>
		/// Kep track of editor changes and apply them automatically, also only done in the editor
		/// </summary>
		void OnRenderObject()
		{
			// Runs only outside Play mode, so runtime changes need an explicit SyncProbeSettings
			// call.
			if(!Application.isPlaying)
			{
				SyncProbeSettings();
			}
		}

		/// <summary>
		/// Used to apply runtime changes to any reflection probe in questions, or transfer the material group settings to the probes
		/// </summary>
		public void SyncProbeSettings()
		{
			// Group mode falls back to customSettings when group is unset. Otherwise settings
			// points at the group's own object, not a copy.
			if(settingsMode == ProbeSettingsMode.Group && group != null)
			{
				settings = group.customSettings;
			}
			else
			{
				settings = customSettings;
			}

			ReflectionProbe probe = GetComponent<ReflectionProbe>();
			if(probe == null)
			{
				probe = gameObject.AddComponent<ReflectionProbe>();
			}

			// A null settings object throws here. customBakedTexture is written only in Custom
			// mode, so other modes leave the probe's texture as it was.
			if(settings.mode == ReflectionProbeSettings.ReflectionMode.Baked)
			{
				probe.mode = UnityEngine.Rendering.ReflectionProbeMode.Baked;
			}
			else if(settings.mode == ReflectionProbeSettings.ReflectionMode.Realtime)
			{
				probe.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
			}
			else if(settings.mode == ReflectionProbeSettings.ReflectionMode.Custom)
			{
				probe.mode = UnityEngine.Rendering.ReflectionProbeMode.Custom;
				probe.customBakedTexture = settings.customBakedTexture;
			}

			probe.boxProjection = settings.boxProjection;
			probe.blendDistance = settings.blendDistance;
			probe.refreshMode = settings.refreshMode;
			probe.timeSlicingMode = settings.timeSlicingMode;
			probe.importance = settings.importance;
			probe.intensity = settings.intensity;
			probe.resolution = settings.resolution;
			probe.hdr = settings.hdr;
			probe.shadowDistance = settings.shadowDistance;
			probe.clearFlags = settings.clearFlags;
			probe.backgroundColor = settings.backgroundColor;
			probe.cullingMask = settings.cullingMask;
			probe.nearClipPlane = settings.nearClipPlane;
			probe.farClipPlane = settings.farClipPlane;
		}
	}
}
