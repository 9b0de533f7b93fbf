/*
 * ScriptableObject holding editor state and the global probe settings. Its output path defaults
 * match CMFile's CUBEMAP_OUTPUT_PATH and PNG_OUTPUT_PATH.
 */
using UnityEngine;

namespace Cubemapper
{
	public class CubemapperSettings : ScriptableObject
	{
		public bool showBoundingBox;

		public ReflectionProbeSettings globalSettings;

		public string currentMenu = "Build";
		public bool centerNewNodes = true;
		public float newNodeDistance = 2;
		public string outputPathCubemaps = "Assets/Cubemapper/Generated Cubemaps";
		public string outputPathPNG = "Cubemapper/Generated Cubemap Textures";
	}
}
