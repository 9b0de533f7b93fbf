// Stand-in for the iTween tweening library (MoveTo, ScaleTo, ValueTo). Not the library's code.
using System;
using System.Collections;
using UnityEngine;

// One running tween; added to the tweened GameObject and removed when it ends.
public class iTween : MonoBehaviour
{
    /// <summary>
    /// iTween itself has many more ease types than these five. This stub knows only these, so any
    /// other name given as a string makes Enum.Parse throw.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInSine, easeInOutSine,
        easeOutExpo,
        easeOutCirc,
    }

    public string type;          // "move", "scale" or "value"
    public float time = 1f, delay;
    public EaseType easeType = EaseType.easeOutExpo;
    public bool isLocal, started;
    public float elapsed;
    private const float Slack = 1e-4f;   // summed frame steps fall a hair short of round times
    private Hashtable _args;
    private Vector3[] _points;   // move and scale: start, (waypoints,) end
    private float _from, _to;    // value

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        if (target == null) return;
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A value tween runs between floats only; other boxed numbers are not taken.
        if (type == "value" && !(a["from"] is float && a["to"] is float))
            throw new ArgumentException("iTween.ValueTo: 'from' and 'to' must be float");
        // A new tween of a kind replaces a running tween of the same kind on the object.
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.type == type) { old.enabled = false; Destroy(old); }
        iTween tw = target.AddComponent<iTween>();
        tw.type = type;
        tw._args = a;
        if (a.Contains("time")) tw.time = Convert.ToSingle(a["time"]);
        if (a.Contains("delay")) tw.delay = Convert.ToSingle(a["delay"]);
        if (a.Contains("islocal")) tw.isLocal = (bool)a["islocal"];
        object ease = a["easetype"];
        if (ease is EaseType) tw.easeType = (EaseType)ease;
        else if (ease is string) tw.easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
    }

    private Vector3 Current
    {
        get
        {
            if (type == "scale") return transform.localScale;
            return isLocal ? transform.localPosition : transform.position;
        }
        set
        {
            if (type == "scale") transform.localScale = value;
            else if (isLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    private Vector3 EndOf(object v)
    {
        Transform t = v as Transform;
        if (t == null) return (Vector3)v;
        if (type == "scale") return t.localScale;
        return isLocal ? t.localPosition : t.position;
    }

    // Start values are read when the tween begins, after its delay.
    private void Begin()
    {
        started = true;
        if (type == "value")
        {
            _from = (float)_args["from"];
            _to = (float)_args["to"];
        }
        else if (type == "move" && _args["path"] is Vector3[])
            _points = (Vector3[])((Vector3[])_args["path"]).Clone();
        else
            _points = new[] { Current, EndOf(_args[type == "move" ? "position" : "scale"]) };
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay - Slack) return;
        if (!started) Begin();
        bool done = elapsed - delay >= time - Slack;
        float t = done ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        float e = done ? 1f : Ease(easeType, t);
        float value = _from + (_to - _from) * e;
        if (type != "value") Current = done ? _points[_points.Length - 1] : OnPath(e);

        string onupdate = _args["onupdate"] as string;
        if (onupdate != null)
            Receiver("onupdatetarget").SendMessage(onupdate, type == "value" ? (object)value : _args["onupdateparams"], SendMessageOptions.DontRequireReceiver);
        if (!done) return;
        Destroy(this);
        string oncomplete = _args["oncomplete"] as string;
        if (oncomplete != null)
            Receiver("oncompletetarget").SendMessage(oncomplete, _args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    private GameObject Receiver(string key)
    {
        GameObject go = _args[key] as GameObject;
        return go != null ? go : gameObject;
    }

    // The point at fraction f of the path's length (straight segments between the points).
    private Vector3 OnPath(float f)
    {
        if (_points.Length == 1) return _points[0];
        float total = 0;
        // iTween follows a path as a Catmull-Rom curve through its points; this stub goes along
        // straight segments by length instead. Points (0,0,0), (3,0,0) and (3,4,0) give a length
        // of 7, so f = 0.5 wants 3.5; that passes the first segment and ends at (3,0.5,0).
        for (int i = 1; i < _points.Length; i++) total += Vector3.Distance(_points[i - 1], _points[i]);
        float want = f * total;
        for (int i = 1; i < _points.Length; i++)
        {
            float len = Vector3.Distance(_points[i - 1], _points[i]);
            if (want <= len || i == _points.Length - 1)
                return _points[i - 1] + (_points[i] - _points[i - 1]) * (len > 0 ? want / len : 1f);
            want -= len;
        }
        return _points[_points.Length - 1];
    }

    private static float Ease(EaseType type, float t)
    {
        string n = type.ToString();
        if (n == "linear") return t;
        Func<float, float> ein;
        if (n.EndsWith("Sine")) ein = x => 1f - Mathf.Cos(x * Mathf.PI / 2f);
        else if (n.EndsWith("Expo")) ein = x => (MathF.Pow(2f, 10f * x) - 1f) / 1023f;
        else ein = x => 1f - Mathf.Sqrt(1f - x * x);   // Circ
        if (n.StartsWith("easeInOut")) return t < 0.5f ? ein(2f * t) / 2f : 1f - ein(2f - 2f * t) / 2f;
        if (n.StartsWith("easeOut")) return 1f - ein(1f - t);
        return ein(t);
    }
}
