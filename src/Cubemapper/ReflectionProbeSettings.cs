/*
 * Serializable plain class carrying the values that CubemapperProbe copies onto a ReflectionProbe.
 * CubemapperGroup and CubemapperProbe embed it as fields, and mode defaults to Baked, the enum's
 * first value.
 */
using UnityEngine;
using System;

namespace Cubemapper
{
	[System.Serializable]
	public class ReflectionProbeSettings
	{
		public enum ReflectionMode{Baked, Custom, Realtime};
		public ReflectionMode mode;
		public Cubemap customBakedTexture;

		public int importance = 1;
		public float intensity = 1.0f;
		public bool boxProjection;
		public float blendDistance = 1.0f;
		public bool customIncludeDynamicObjects;
		public int resolution = 128;
		public bool hdr = true;
		public float shadowDistance = 100.0f;
		public UnityEngine.Rendering.ReflectionProbeRefreshMode refreshMode;
		public UnityEngine.Rendering.ReflectionProbeTimeSlicingMode timeSlicingMode;
		public UnityEngine.Rendering.ReflectionProbeClearFlags clearFlags = UnityEngine.Rendering.ReflectionProbeClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		/// <summary>
		/// -1 sets every bit, so all layers are rendered.
		/// </summary>
		public LayerMask cullingMask = -1;
		public bool useOcclusionCulling = true;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000.0f;

		[HideInInspector]
		public string[] m_Resolutions = new string[]{ "32x32", "64x64","128x128", "256x256", "512x512", "1024x1024", "2048x2048"};
		/// <summary>
		/// Matches m_Resolutions index for index; the default resolution of 128 is entry 2.
		/// </summary>
		[HideInInspector]
		public int[] m_ResSizes = new int[]{32,64,128,256,512,1024,2048};
		[HideInInspector]
		public string[] m_ClearFlagOptions =  new string[] { "Skybox", "Solid Color" };

		/// <summary>
		/// Index into m_ClearFlagOptions; 0 is "Skybox", which matches the clearFlags default.
		/// </summary>
		[HideInInspector]
		public int m_ClearFlagSelected;
	}
}
