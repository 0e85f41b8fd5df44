// Stand-in for iTween, the tweening library the game drives its moves, scales, rotations and
// counted values with. Written from the game's calls only: one iTween component is added to the
// target per tween; it waits its delay, takes its start values, advances by Time.deltaTime in
// Update, writes the value every frame, ends on the exact final value, calls its oncomplete
// method by name and destroys itself (loops run until stopped).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>Ease curves the game names; easeOutExpo is the default when none is given.</summary>
    public enum EaseType
    {
        linear,
        easeOutSine,
        easeInElastic,
        easeOutElastic,
        easeOutBack,
        easeInCirc,
        easeOutExpo
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    enum Kind { Move, Scale, Rotate, Value }

    enum Mode { To, By, Path }

    const float DefaultTime = 1f;
    const EaseType DefaultEase = EaseType.easeOutExpo;

    // Every tween created and not yet found dead; Stop and the conflict check walk it, so they do
    // not depend on listing components.
    static readonly List<iTween> live = new List<iTween>();

    Kind kind;
    Mode mode;
    Dictionary<string, object> args;   // keys lower-cased

    float duration = DefaultTime;
    float delay;
    EaseType ease = DefaultEase;
    LoopType loopType = LoopType.none;
    bool isLocal;
    bool ignoreTimeScale;

    bool begun;
    bool finished;
    float waited;
    float elapsed;
    bool forward = true;

    // Absolute tweens (To/From/Path/Value) lerp start -> end; By tweens add increments of total.
    Vector3 start, end, total;
    float lastFraction;
    Vector3[] pathNodes;
    float valueFrom, valueTo, currentValue;

    // For the From variants: the value the tween returns to, taken when the tween is created.
    bool hasFromTarget;
    Vector3 fromTarget;

    // ---------------------------------------------------------------- public static API

    /// <summary>Pairs of key and value into a Hashtable; a later duplicate key wins.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: an odd number of arguments; the last one is ignored.");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves to x/y/z or position (world space unless islocal), or along path.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Dictionary<string, object> a = Normalize(args);
        Launch(target, Kind.Move, a.ContainsKey("path") ? Mode.Path : Mode.To, a, false);
    }

    /// <summary>Puts the object at x/y/z or position at once and moves it back to where it was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.To, Normalize(args), true);
    }

    /// <summary>Translates by x/y/z or amount along the object's own axes, in world units.</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.By, Normalize(args), false);
    }

    /// <summary>Scales localScale to x/y/z or scale.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.To, Normalize(args), false);
    }

    /// <summary>Sets localScale to x/y/z or scale at once and scales back to what it was.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.To, Normalize(args), true);
    }

    /// <summary>Multiplies localScale by x/y/z or amount (missing axes by 1).</summary>
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.By, Normalize(args), false);
    }

    /// <summary>Rotates to the Euler angles x/y/z or rotation (world unless islocal), the short way.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, Mode.To, Normalize(args), false);
    }

    /// <summary>Rotates about the object's own axes by x/y/z or amount, counted in whole turns.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, Mode.By, Normalize(args), false);
    }

    /// <summary>Counts a float from "from" to "to", sending each value to onupdate.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, Mode.To, Normalize(args), false);
    }

    /// <summary>Ends every tween on the object at once, without their callbacks.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            throw new NullReferenceException("iTween.Stop: the target is null or destroyed.");
        }
        foreach (iTween t in LiveTweens())
        {
            if (t.gameObject == target)
            {
                t.Kill();
            }
        }
    }

    /// <summary>Places the object at the given fraction (0..1) of the path, in world space.</summary>
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        if (path == null || path.Length == 0)
        {
            return;
        }
        target.transform.position = PathPoint(path, percent);
    }

    // ---------------------------------------------------------------- creation

    static void Launch(GameObject target, Kind kind, Mode mode, Dictionary<string, object> a, bool from)
    {
        if (target == null)
        {
            throw new NullReferenceException("iTween: the target is null or destroyed.");
        }

        Vector3 fromTarget = Vector3.zero;
        if (from)
        {
            // The From variants jump to the given value now and tween back to the current one.
            Transform tr = target.transform;
            bool local = GetBool(a, "islocal", false);
            if (kind == Kind.Move)
            {
                fromTarget = local ? tr.localPosition : tr.position;
                Vector3 jump = Absolute(a, "position", fromTarget);
                if (local) tr.localPosition = jump; else tr.position = jump;
            }
            else
            {
                fromTarget = tr.localScale;
                tr.localScale = Absolute(a, "scale", fromTarget);
            }
        }

        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.mode = mode;
        t.args = a;
        t.hasFromTarget = from;
        t.fromTarget = fromTarget;
        t.duration = GetFloat(a, "time", DefaultTime);
        t.delay = GetFloat(a, "delay", 0f);
        t.ease = GetEase(a);
        t.loopType = GetLoop(a);
        t.isLocal = GetBool(a, "islocal", false);
        t.ignoreTimeScale = GetBool(a, "ignoretimescale", false);
        if (mode == Mode.Path)
        {
            Vector3[] nodes = a["path"] as Vector3[];
            t.pathNodes = nodes == null ? new Vector3[0] : (Vector3[])nodes.Clone();
        }
        live.Add(t);
    }

    // ---------------------------------------------------------------- frame loop

    void Update()
    {
        Step(FrameDelta());
    }

    float FrameDelta()
    {
        // ignoretimescale: the frame's real time, so the tween runs on while the game is paused.
        return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    void Step(float dt)
    {
        if (finished)
        {
            return;
        }
        if (!begun)
        {
            waited += dt;
            if (waited < delay)
            {
                return;
            }
            dt = waited - delay;
            Begin();
            if (finished)
            {
                return;
            }
        }

        elapsed += dt;
        if (duration <= 0f)
        {
            Apply(1f);
            Complete();
            return;
        }

        switch (loopType)
        {
            case LoopType.none:
                if (elapsed >= duration)
                {
                    Apply(1f);
                    Complete();
                    return;
                }
                Apply(Ease(ease, elapsed / duration));
                break;

            case LoopType.loop:
                while (elapsed >= duration)
                {
                    elapsed -= duration;
                }
                Apply(Ease(ease, elapsed / duration));
                break;

            case LoopType.pingPong:
                while (elapsed >= duration)
                {
                    elapsed -= duration;
                    forward = !forward;
                }
                float p = elapsed / duration;
                Apply(Ease(ease, forward ? p : 1f - p));
                break;
        }
        CallUpdateCallback();
    }

    /// <summary>
    /// Takes the start values once the delay is over. A tween of the same kind already running on
    /// the object with the very same arguments keeps running and this one is dropped; one with
    /// other arguments is stopped in favour of this one.
    /// </summary>
    void Begin()
    {
        begun = true;
        if (kind != Kind.Value)
        {
            foreach (iTween other in LiveTweens())
            {
                if (other == this || other.finished || !other.begun || other.kind != kind
                    || other.gameObject != gameObject)
                {
                    continue;
                }
                if (SameArgs(other.args, args))
                {
                    Kill();
                    return;
                }
                other.Kill();
            }
        }

        Transform tr = transform;
        lastFraction = 0f;
        switch (kind)
        {
            case Kind.Move:
                if (mode == Mode.Path)
                {
                    break;
                }
                if (mode == Mode.By)
                {
                    total = Absolute(args, "amount", Vector3.zero);
                    break;
                }
                start = isLocal ? tr.localPosition : tr.position;
                end = hasFromTarget ? fromTarget : Absolute(args, "position", start);
                break;

            case Kind.Scale:
                start = tr.localScale;
                if (mode == Mode.By)
                {
                    Vector3 factor = Absolute(args, "amount", Vector3.one);
                    end = Vector3.Scale(start, factor);
                }
                else
                {
                    end = hasFromTarget ? fromTarget : Absolute(args, "scale", start);
                }
                break;

            case Kind.Rotate:
                if (mode == Mode.By)
                {
                    total = Absolute(args, "amount", Vector3.zero) * 360f;
                    break;
                }
                start = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 goal = Absolute(args, "rotation", start);
                end = new Vector3(
                    start.x + Mathf.DeltaAngle(start.x, goal.x),
                    start.y + Mathf.DeltaAngle(start.y, goal.y),
                    start.z + Mathf.DeltaAngle(start.z, goal.z));
                break;

            case Kind.Value:
                valueFrom = GetFloat(args, "from", 0f);
                valueTo = GetFloat(args, "to", 0f);
                break;
        }
    }

    /// <summary>Writes the tweened value for the eased fraction f (exactly the end value at 1).</summary>
    void Apply(float f)
    {
        Transform tr = transform;
        bool atEnd = f == 1f;
        switch (kind)
        {
            case Kind.Move:
                if (mode == Mode.Path)
                {
                    if (pathNodes.Length == 0) break;
                    Vector3 p = PathPoint(pathNodes, f);
                    if (isLocal) tr.localPosition = p; else tr.position = p;
                }
                else if (mode == Mode.By)
                {
                    // Incremental, as a translation: other motion of the object adds to it.
                    Vector3 step = total * (f - lastFraction);
                    tr.position = tr.position + tr.rotation * step;
                }
                else
                {
                    Vector3 p = atEnd ? end : Vector3.LerpUnclamped(start, end, f);
                    if (isLocal) tr.localPosition = p; else tr.position = p;
                }
                break;

            case Kind.Scale:
                tr.localScale = atEnd ? end : Vector3.LerpUnclamped(start, end, f);
                break;

            case Kind.Rotate:
                if (mode == Mode.By)
                {
                    Vector3 step = total * (f - lastFraction);
                    tr.localEulerAngles = tr.localEulerAngles + step;
                }
                else
                {
                    Vector3 e = atEnd ? end : Vector3.LerpUnclamped(start, end, f);
                    if (isLocal) tr.localEulerAngles = e; else tr.eulerAngles = e;
                }
                break;

            case Kind.Value:
                currentValue = atEnd ? valueTo : valueFrom + (valueTo - valueFrom) * f;
                break;
        }
        lastFraction = f;
    }

    void CallUpdateCallback()
    {
        if (kind != Kind.Value || finished)
        {
            return;
        }
        SendUpdate();
    }

    void SendUpdate()
    {
        string method = GetString(args, "onupdate");
        if (method == null)
        {
            return;
        }
        GameObject receiver = GetGameObject(args, "onupdatetarget") ?? gameObject;
        Send(receiver, method, currentValue);
    }

    void Complete()
    {
        if (kind == Kind.Value)
        {
            SendUpdate();
        }
        finished = true;
        string method = GetString(args, "oncomplete");
        if (method != null)
        {
            GameObject receiver = GetGameObject(args, "oncompletetarget") ?? gameObject;
            object param;
            args.TryGetValue("oncompleteparams", out param);
            Send(receiver, method, param);
        }
        if (this != null)
        {
            Destroy(this);
        }
    }

    void Kill()
    {
        finished = true;
        if (this != null)
        {
            Destroy(this);
        }
    }

    static List<iTween> LiveTweens()
    {
        live.RemoveAll(t => t == null || t.gameObject == null);
        return new List<iTween>(live);
    }

    // ---------------------------------------------------------------- callbacks by name

    /// <summary>
    /// Calls the named method, public or not, on the receiver's scripts as SendMessage does: with
    /// the argument if given and the method takes one; no receiver is no error.
    /// </summary>
    static void Send(GameObject receiver, string method, object arg)
    {
        if (receiver == null || string.IsNullOrEmpty(method))
        {
            return;
        }
        receiver.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }

    // ---------------------------------------------------------------- arguments

    static Dictionary<string, object> Normalize(Hashtable table)
    {
        Dictionary<string, object> a = new Dictionary<string, object>();
        if (table == null)
        {
            return a;
        }
        foreach (DictionaryEntry entry in table)
        {
            if (entry.Key == null) continue;
            a[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        return a;
    }

    static bool SameArgs(Dictionary<string, object> a, Dictionary<string, object> b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (KeyValuePair<string, object> pair in a)
        {
            object other;
            if (!b.TryGetValue(pair.Key, out other) || !Equals(pair.Value, other))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The vector under key (a Vector3, or a Transform's position), then x/y/z over it.</summary>
    static Vector3 Absolute(Dictionary<string, object> a, string key, Vector3 fallback)
    {
        Vector3 v = fallback;
        object o;
        if (a.TryGetValue(key, out o) && o != null)
        {
            if (o is Vector3) v = (Vector3)o;
            else if (o is Vector2) v = new Vector3(((Vector2)o).x, ((Vector2)o).y, fallback.z);
            else if (o is Transform) v = key == "scale" ? ((Transform)o).localScale : ((Transform)o).position;
        }
        v.x = GetFloat(a, "x", v.x);
        v.y = GetFloat(a, "y", v.y);
        v.z = GetFloat(a, "z", v.z);
        return v;
    }

    static bool IsNumber(object o)
    {
        return o is float || o is double || o is int || o is long || o is short || o is byte
            || o is decimal || o is uint || o is ulong || o is ushort || o is sbyte;
    }

    static float GetFloat(Dictionary<string, object> a, string key, float fallback)
    {
        object o;
        if (a.TryGetValue(key, out o) && IsNumber(o))
        {
            return System.Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
        }
        return fallback;
    }

    static bool GetBool(Dictionary<string, object> a, string key, bool fallback)
    {
        object o;
        if (a.TryGetValue(key, out o) && o is bool)
        {
            return (bool)o;
        }
        return fallback;
    }

    static string GetString(Dictionary<string, object> a, string key)
    {
        object o;
        return a.TryGetValue(key, out o) && o != null ? o.ToString() : null;
    }

    static GameObject GetGameObject(Dictionary<string, object> a, string key)
    {
        object o;
        if (!a.TryGetValue(key, out o) || o == null) return null;
        if (o is GameObject) return (GameObject)o;
        if (o is Component) return ((Component)o).gameObject;
        return null;
    }

    static EaseType GetEase(Dictionary<string, object> a)
    {
        object o;
        if (!a.TryGetValue("easetype", out o) || o == null) return DefaultEase;
        if (o is EaseType) return (EaseType)o;
        EaseType parsed;
        if (Enum.TryParse(o.ToString(), true, out parsed)) return parsed;
        return DefaultEase;
    }

    static LoopType GetLoop(Dictionary<string, object> a)
    {
        object o;
        if (!a.TryGetValue("looptype", out o) || o == null) return LoopType.none;
        if (o is LoopType) return (LoopType)o;
        LoopType parsed;
        if (Enum.TryParse(o.ToString(), true, out parsed)) return parsed;
        return LoopType.none;
    }

    // ---------------------------------------------------------------- curves

    /// <summary>Eased fraction for t in 0..1; the elastic and back curves overshoot.</summary>
    static float Ease(EaseType type, float t)
    {
        t = Mathf.Clamp01(t);
        const float halfPi = (float)(Math.PI / 2);
        switch (type)
        {
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * halfPi);
            case EaseType.easeInCirc:
                return 1f - (float)Math.Sqrt(1f - t * t);
            case EaseType.easeOutBack:
            {
                const float s = 1.70158f;
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            }
            case EaseType.easeInElastic:
            {
                if (t == 0f || t == 1f) return t;
                const float period = 0.3f;
                float u = t - 1f;
                return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - period / 4f) * (2 * Math.PI) / period));
            }
            case EaseType.easeOutElastic:
            {
                if (t == 0f || t == 1f) return t;
                const float period = 0.3f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4f) * (2 * Math.PI) / period)) + 1f;
            }
            case EaseType.easeOutExpo:
                return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            default:
                return t;
        }
    }

    /// <summary>
    /// The point at fraction t of a path through all nodes: a Catmull-Rom spline whose segments
    /// share t in proportion to their straight lengths, so the speed stays about even. The ends
    /// are extended by mirroring, so two nodes give a straight line.
    /// </summary>
    static Vector3 PathPoint(Vector3[] nodes, float t)
    {
        int n = nodes.Length;
        if (n == 1) return nodes[0];
        t = Mathf.Clamp01(t);
        if (t <= 0f) return nodes[0];
        if (t >= 1f) return nodes[n - 1];

        float[] lengths = new float[n - 1];
        float sum = 0f;
        for (int i = 0; i < n - 1; i++)
        {
            lengths[i] = Vector3.Distance(nodes[i], nodes[i + 1]);
            sum += lengths[i];
        }
        int seg;
        float u;
        if (sum <= 0f)
        {
            float scaled = t * (n - 1);
            seg = Mathf.Min((int)scaled, n - 2);
            u = scaled - seg;
        }
        else
        {
            float target = t * sum;
            seg = 0;
            while (seg < n - 2 && target > lengths[seg])
            {
                target -= lengths[seg];
                seg++;
            }
            u = lengths[seg] > 0f ? Mathf.Clamp01(target / lengths[seg]) : 1f;
        }

        Vector3 p1 = nodes[seg];
        Vector3 p2 = nodes[seg + 1];
        Vector3 p0 = seg > 0 ? nodes[seg - 1] : p1 + (p1 - p2);
        Vector3 p3 = seg + 2 < n ? nodes[seg + 2] : p2 + (p2 - p1);
        float u2 = u * u, u3 = u2 * u;
        return 0.5f * (2f * p1
            + (p2 - p0) * u
            + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2
            + (3f * p1 - p0 - 3f * p2 + p3) * u3);
    }
}
