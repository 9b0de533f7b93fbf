using UnityEngine;

namespace Cubemapper
{
	public class CubemapGenerator : MonoBehaviour
	{
		/// <summary>
		/// Destroys itself after the end of the first frame to avoid cluttering up the scene
		/// </summary>
		void Start()
		{
			// Destroy takes effect after the current frame, so other scripts can still reach the
			// object during it.
			Destroy(gameObject);
		}
	}
}
