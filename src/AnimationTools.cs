/*
 * Fires the named Animator trigger on the same object.
 */
using UnityEngine;

public class AnimationTools : MonoBehaviour
{
    public void Trigger(string name)
    {
        GetComponent<Animator>().SetTrigger(name);
    }
}
