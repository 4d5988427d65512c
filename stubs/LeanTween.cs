// Stand-in for LeanTween (the asset-store tweening library): a small working replacement written
// from the game's callers. Tweens run over the engine stand-in's simulated time: a hidden
// "~LeanTween" object carries a MonoBehaviour whose Update advances every tween by Time.deltaTime.
// Only the members the game calls exist.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInCubic, easeOutSine, easeInOutCirc, easeShake }

/// <summary>
/// A cubic Bezier path. Each segment is four points: start, the control point near the END, the
/// control point near the START, end (further segments add three points each). This order is
/// taken from the callers, which pass {start, point above the target, point above the start,
/// target} for an arc that rises from the start and drops onto the target.
/// </summary>
public class LTBezierPath
{
    public Vector3[] pts;

    public LTBezierPath(Vector3[] pts) { this.pts = pts; }

    internal static Vector3 Point(Vector3[] p, float t)
    {
        if (p.Length == 1) return p[0];
        if (t <= 0f) return p[0];
        if (t >= 1f) return p[p.Length - 1];
        bool bezier = p.Length >= 4 && (p.Length - 1) % 3 == 0;
        int segments = bezier ? (p.Length - 1) / 3 : p.Length - 1;
        float s = t * segments;
        int i = Math.Min((int)s, segments - 1);
        float u = s - i;
        if (!bezier) return LeanTween.Lerp(p[i], p[i + 1], u);
        Vector3 a = p[3 * i], b = p[3 * i + 2], c = p[3 * i + 1], d = p[3 * i + 3];
        float v = 1f - u, k0 = v * v * v, k1 = 3f * v * v * u, k2 = 3f * v * u * u, k3 = u * u * u;
        return new Vector3(k0 * a.x + k1 * b.x + k2 * c.x + k3 * d.x,
                           k0 * a.y + k1 * b.y + k2 * c.y + k3 * d.y,
                           k0 * a.z + k1 * b.z + k2 * c.z + k3 * d.z);
    }
}

/// <summary>One tween. The setters configure it and return it for chaining.</summary>
public class LTDescr
{
    internal GameObject owner;
    internal float duration, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool pingPong, orient2d, started;
    internal int loops;            // 0: play once; > 0: that many plays (ping-pong: round trips); < 0: forever
    internal Action begin;         // captures the start value when the tween starts (after its delay)
    internal Action<float> apply;  // sets the value for an interpolation ratio (0 = start, 1 = end)

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setLoopClamp() { pingPong = false; if (loops == 0) loops = -1; return this; }
    public LTDescr setLoopPingPong(int loops) { pingPong = true; this.loops = loops > 0 ? loops : -1; return this; }
    public LTDescr setRepeat(int repeat) { loops = repeat > 0 ? repeat : -1; return this; }
    public LTDescr setOrientToPath2d(bool doesOrient2d) { orient2d = doesOrient2d; return this; }

    /// <summary>Advances by dt seconds; returns true when the tween has finished.</summary>
    internal bool Advance(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
            delay = 0f;
        }
        if (!started) { started = true; begin?.Invoke(); }
        passed += dt;
        int legs = loops == 0 ? 1 : loops > 0 ? (pingPong ? 2 * loops : loops) : -1;
        if (duration <= 0f) { if (legs < 0) return false; Finish(legs); return true; }
        int leg = (int)Math.Floor((passed + 1e-5f) / duration);
        if (legs > 0 && leg >= legs) { Finish(legs); return true; }
        float t = Math.Clamp(passed / duration - leg, 0f, 1f);
        apply(Ratio(pingPong && leg % 2 == 1 ? 1f - t : t));
        return false;
    }

    void Finish(int legs) => apply(pingPong && legs % 2 == 0 ? Ratio(0f) : Ratio(1f));

    float Ratio(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutSine: return t >= 1f ? 1f : (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInOutCirc:
                if (t >= 1f) return 1f;
                return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
                                : ((float)Math.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
            case LeanTweenType.easeShake:
                // Three decaying swings towards the target and back past the start; ends at the start.
                if (t <= 0f || t >= 1f) return 0f;
                return (float)Math.Sin(t * 6 * Math.PI) * (1f - t);
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject runner;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = default, last = default;
        return Add(gameObject, time, () => last = from = tr.position, r =>
        {
            Vector3 p = Lerp(from, to, r);
            tr.position = p;
            last = p;
        }, () => last);
    }

    public static LTDescr move(GameObject gameObject, Vector3[] to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 last = default;
        return Add(gameObject, time, () => last = to[0], r => tr.position = last = LTBezierPath.Point(to, r),
                   () => last);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector2 from = default;
        return Add(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition, r =>
        {
            Vector3 p = Lerp(new Vector3(from.x, from.y, 0f), to, r);
            rectTrans.anchoredPosition = new Vector2(p.x, p.y);
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = tr.localPosition, r => tr.localPosition = Lerp(from, to, r));
    }

    /// <summary>Tweens the local Euler angles from their current values to 'to' (360 is a full turn).</summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = tr.localEulerAngles, r =>
        {
            Vector3 e = Lerp(from, to, r);
            tr.localRotation = Quaternion.Euler(e.x, e.y, e.z);
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = default;
        return Add(gameObject, time, () => from = tr.localScale, r => tr.localScale = Lerp(from, to, r));
    }

    /// <summary>Fades the object's SpriteRenderer (or, lacking one, its UI Graphic).</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr != null)
            return Fade(gameObject, to, time, () => sr.color.a, a => { Color c = sr.color; sr.color = new Color(c.r, c.g, c.b, a); });
        UnityEngine.UI.Graphic g = gameObject.GetComponent<UnityEngine.UI.Graphic>();
        return FadeGraphic(gameObject, g, to, time);
    }

    /// <summary>Fades the UI Graphic (Image, Text, ...) on the RectTransform's object.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
        => FadeGraphic(rectTrans.gameObject, rectTrans.GetComponent<UnityEngine.UI.Graphic>(), to, time);

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
        => FadeGraphic(rectTransform.gameObject, rectTransform.GetComponent<UnityEngine.UI.Text>(), to, time);

    /// <summary>True while any tween on this object is waiting on its delay or running.</summary>
    public static bool isTweening(GameObject gameObject)
    {
        lock (tweens)
            foreach (LTDescr d in tweens)
                if (ReferenceEquals(d.owner, gameObject)) return true;
        return false;
    }

    /// <summary>Stops every tween on this object where it is; no end value is set.</summary>
    public static void cancel(GameObject gameObject)
    {
        lock (tweens) tweens.RemoveAll(d => ReferenceEquals(d.owner, gameObject));
    }

    static LTDescr FadeGraphic(GameObject owner, UnityEngine.UI.Graphic g, float to, float time)
    {
        if (g == null) return Fade(owner, to, time, () => to, a => { });
        return Fade(owner, to, time, () => g.color.a, a => { Color c = g.color; g.color = new Color(c.r, c.g, c.b, a); });
    }

    static LTDescr Fade(GameObject owner, float to, float time, Func<float> get, Action<float> set)
    {
        float from = 0f;
        return Add(owner, time, () => from = get(), r => set(r == 0f ? from : r == 1f ? to : from + (to - from) * r));
    }

    // lastPosition (moves only) reports the position just set, for setOrientToPath2d.
    static LTDescr Add(GameObject owner, float time, Action begin, Action<float> apply,
                       Func<Vector3> lastPosition = null)
    {
        if (owner == null) throw new ArgumentNullException(nameof(owner));
        var d = new LTDescr { owner = owner, duration = time, begin = begin };
        d.apply = lastPosition == null ? apply : r =>
        {
            Vector3 before = lastPosition();
            apply(r);
            if (!d.orient2d) return;
            Vector3 now = lastPosition();
            float dx = now.x - before.x, dy = now.y - before.y;
            if (dx * dx + dy * dy > 1e-12f)
                owner.transform.rotation = Quaternion.Euler(0f, 0f, (float)(Math.Atan2(dy, dx) * 180.0 / Math.PI));
        };
        lock (tweens)
        {
            // A missing runner means no scene yet, or the host reset the scene (Host.Reset): tweens
            // left from the old scene are dropped with it.
            if (runner == null || !Host.Objects.Contains(runner))
            {
                tweens.Clear();
                runner = new GameObject("~LeanTween");
                runner.AddComponent<LeanTweenRunner>();
            }
            tweens.Add(d);
        }
        return d;
    }

    /// <summary>Advances all tweens by dt; called once a frame by the hidden runner.</summary>
    internal static void Update(float dt)
    {
        LTDescr[] now;
        lock (tweens) now = tweens.ToArray();
        foreach (LTDescr d in now)
        {
            if (d.Advance(dt)) lock (tweens) tweens.Remove(d);
        }
    }

    internal static Vector3 Lerp(Vector3 a, Vector3 b, float r)
    {
        if (r == 0f) return a;
        if (r == 1f) return b;
        return new Vector3(a.x + (b.x - a.x) * r, a.y + (b.y - a.y) * r, a.z + (b.z - a.z) * r);
    }
}

/// <summary>The hidden component that drives all tweens once a frame.</summary>
internal sealed class LeanTweenRunner : MonoBehaviour
{
    void Update() => LeanTween.Update(Time.deltaTime);
}
