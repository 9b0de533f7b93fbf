/*
 * Declares no fields or logic; its only member is an empty constructor.
 */
using UnityEngine;

namespace Cubemapper
{
	public class CubemapperGroupContainer : MonoBehaviour
	{
		public CubemapperGroupContainer()
		{
		}
	}
}
