// Stand-in for Unity engine components the game uses (Animator, Animation, AudioSource, ReflectionProbe, Gizmos). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // A state here lasts one second: normalizedTime counts seconds since the state (re)started.
    // A view names in inactiveAfter the trigger whose clip ends with the object inactive.
    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        public float normalizedTime;
        public string inactiveAfter;
        bool hiding;

        void OnEnable() { normalizedTime = 0; hiding = false; }
        void Update()
        {
            normalizedTime += Time.deltaTime;
            if (hiding && normalizedTime >= 1) gameObject.SetActive(false);
        }

        public void SetTrigger(string name) { triggers.Add(name); normalizedTime = 0; hiding = name == inactiveAfter; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { normalizedTime = normalizedTime };
        }
    }

    // Records the clip last played ("" for the default clip).
    public class Animation : Behaviour
    {
        public string played;
        public void Play() { played = ""; }
        public void Play(string name) { played = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ReflectionProbe : Behaviour
    {
        public Rendering.ReflectionProbeMode mode;
        public Texture customBakedTexture { get; set; }
        public bool boxProjection, hdr;
        public float blendDistance, intensity, shadowDistance, nearClipPlane, farClipPlane;
        public Rendering.ReflectionProbeRefreshMode refreshMode;
        public Rendering.ReflectionProbeTimeSlicingMode timeSlicingMode;
        public int importance, resolution, cullingMask;
        public Rendering.ReflectionProbeClearFlags clearFlags;
        public Color backgroundColor;
        public Vector3 size, center;
    }

    public static class Gizmos
    {
        public static Color color;
        public static List<(Vector3 center, Vector3 size, Color color)> drawnCubes = new List<(Vector3, Vector3, Color)>();
        public static void DrawWireCube(Vector3 center, Vector3 size) { drawnCubes.Add((center, size, color)); }
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeMode { Baked, Realtime, Custom }
    public enum ReflectionProbeRefreshMode { }
    public enum ReflectionProbeTimeSlicingMode { }
    public enum ReflectionProbeClearFlags { Skybox = 1, SolidColor = 2 }
}
