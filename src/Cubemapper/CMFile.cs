using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

namespace Cubemapper
{
	public class CMFile : MonoBehaviour
	{
		public static readonly string SETTINGS_PATH = "Assets/Resources/Cubemapper/CubemapperSettings.asset";

		public static string CUBEMAP_OUTPUT_PATH = "Assets/Cubemapper/Generated Cubemaps";
		public static string PNG_OUTPUT_PATH = "Cubemapper/Generated Cubemap Textures";

		/// <summary>
		/// Takes a path on the local filesystem and reformats it for use inside Unity.
		/// For example, it will output a path like "C:/My Unity Project/Assets/foo.jpg"
		/// as "Assets/foo.jpg" if that parameter is set to true.
		/// </summary>
		/// <param name="includeAssetsFolder">Whether or not to include the "Assets" folder as part of the path </param>
		/// <returns></returns>
		public static string MakeUnityPath(string rawPath, bool includeAssetsFolder = true)
		{
			// Drops everything before the first "Assets" segment and joins the rest with "/". For
			// example, "C:\Proj\Assets\foo.jpg" gives "Assets/foo.jpg", or "foo.jpg" when
			// includeAssetsFolder is false. With no "Assets" segment the result is null.
			string[] splitPath = rawPath.Split(new char[] { '\\', '/' });
			string unityPath = null;
			bool appendPath = false;

			for(int i = 0; i < splitPath.Length; i++)
			{
				string sp = splitPath[i];
				if(sp == "Assets") {appendPath = true;}

				if(appendPath)
				{
					if(sp == "Assets" && !includeAssetsFolder) {continue;}

					unityPath += splitPath[i] + "/";
				}
			}

			if(!string.IsNullOrEmpty(unityPath))
			{
				if(unityPath.Trim().EndsWith("/") || unityPath.Trim().EndsWith("\\"))
				{
					// TrimEnd removes every repeat of the trailing character, not just one.
					unityPath = unityPath.TrimEnd(unityPath[unityPath.Length - 1]);
				}
			}

			return unityPath;
		}

		/// <summary>
		/// Ensures a supplied path is valid, as well as its containing folders.
		/// </summary>
		/// <returns>False if the path is invalid, true otherwise.</returns>
		public static bool VerifyPath(string path)
		{
			if(string.IsNullOrEmpty(path)) {return false;}

			string directoryPath = Path.GetDirectoryName(path);
			// Only the string is checked; nothing on disk is touched. A bare file name has no
			// directory part and returns false.
			if(string.IsNullOrEmpty(directoryPath)) {return false;}

			return true;
		}

		/// <summary>
		/// Searches the given path, including sub folders, for a specific cubemap. Useful for when we already know its name but don't know where it is.
		/// </summary>
		/// <returns>Null if no result is found</returns>
		public static string FindCubemapPath(string path, string extension, string targetFileName)
		{
			// extension is used as the search pattern, so it needs wildcard form such as
			// "*.cubemap". When several files match, the last one wins.
			string[] files = Directory.GetFiles(path, extension, SearchOption.AllDirectories);
			string result = null;

			foreach (string s in files)
			{
				string name = Path.GetFileNameWithoutExtension(s);

				if(name == targetFileName)
				{
					result = s;
				}
			}

			return result;
		}

		public static string RemoveSpecialCharacters(string str)
		{
			// Each run of disallowed characters becomes one space. For example, "my-file (2).png"
			// gives "my file 2 .png".
			return Regex.Replace(str, "[^a-zA-Z0-9_.]+", " ", RegexOptions.None);
		}
	}
}
