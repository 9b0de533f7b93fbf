// Stand-in for the DeformVignette camera image effect. Not the effect's code.
using UnityEngine;

public class DeformVignette : MonoBehaviour
{
    public Vector4 vignetteCenterRadius;
}
