/*
 * Gives window code a window's GameObject without its concrete class.
 */
using UnityEngine;

namespace ClientCore
{
    public interface WPanelInterface
    {
        GameObject GetGameObject();
    }
}
