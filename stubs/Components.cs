// Stand-in for Unity engine components the game uses (Animator, Animation, AudioSource, ReflectionProbe, Gizmos). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public string name;
        public float normalizedTime;
        public bool IsName(string n) { return name == n; }
    }

    // A state here lasts one second: normalizedTime counts seconds since the state (re)started.
    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        public string state = "";
        public float normalizedTime;
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

        void OnEnable() { normalizedTime = 0; }
        void Update() { normalizedTime += Time.deltaTime; }

        public void SetTrigger(string name) { triggers.Add(name); normalizedTime = 0; }
        public void ResetTrigger(string name) { }   // triggers fire at once here, none is left pending
        public void SetBool(string name, bool value) { _params[name] = value; }
        public bool GetBool(string name) { object v; return _params.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { _params[name] = value; }
        public void SetFloat(string name, float value) { _params[name] = value; }
        public void Play(string name) { state = name; normalizedTime = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { name = state, normalizedTime = normalizedTime };
        }
    }

    // A clip here lasts one second.
    public class Animation : Behaviour
    {
        public string clipName = "";
        private float _left;

        void Update() { if (_left > 0) _left -= Time.deltaTime; }

        public bool isPlaying { get { return _left > 0; } }
        public bool IsPlaying(string name) { return isPlaying && clipName == name; }
        public void Play() { _left = 1f; }
        public void Play(string name) { clipName = name; _left = 1f; }
        public void Stop() { _left = 0; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop, mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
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
    public enum ReflectionProbeRefreshMode { OnAwake, EveryFrame, ViaScripting }
    public enum ReflectionProbeTimeSlicingMode { AllFacesAtOnce, IndividualFaces, NoTimeSlicing }
    public enum ReflectionProbeClearFlags { Skybox = 1, SolidColor = 2 }
}
