// Stand-in for LeanTween: the tweens the game makes (move, scale, rotate, alpha, colour, value, delayed
// calls) with delay, repeat, ping-pong, onUpdate, onComplete and cancel, timed on the engine's scaled
// clock. A tween reads its start value on its first frame; tweens update in the order they were made.
// Every ease is linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear }

public class LTDescrOptional
{
    public Action onComplete;
    public Action<object> onCompleteObject;
    public object onCompleteParam;
    public Action<float> onUpdateFloat;
}

public class LTDescr
{
    static int lastId;

    public int id = ++lastId;
    public LTDescrOptional _optional = new LTDescrOptional();

    internal GameObject target;
    internal float time, delay, passed;
    internal int loopCount;
    internal bool pingPong, reversed, started, removed;
    internal Action begin;
    internal Func<float, float> apply;

    public LTDescr setEase(LeanTweenType easeType) { return this; }
    public LTDescr setEaseInCirc() { return this; }
    public LTDescr setEaseInOutCirc() { return this; }
    public LTDescr setEaseOutBack() { return this; }
    public LTDescr setEaseOutExpo() { return this; }
    public LTDescr setEaseOutQuad() { return this; }
    /// <summary>
    /// Ignored here; in LeanTween it decides whether alpha and colour tweens on a RectTransform
    /// reach its children, which this stub's tweens never do.
    /// </summary>
    public LTDescr setRecursive(bool useRecursion) { return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setRepeat(int repeat) { loopCount = repeat; return this; }
    public LTDescr setOnComplete(Action onComplete) { _optional.onComplete = onComplete; return this; }
    public LTDescr setOnCompleteParam(object onCompleteParam) { _optional.onCompleteParam = onCompleteParam; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { _optional.onUpdateFloat = onUpdate; return this; }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        if (loopCount == 0) { loopCount = -1; }
        return this;
    }
}

public static class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<LTDescr> begin)
    {
        LTDescr d = new LTDescr { target = target, time = time };
        d.begin = () => begin(d);
        tweens.Add(d);
        return d;
    }

    // A float of the object, read when the tween begins, moved to `to`.
    static LTDescr Tween(GameObject target, float to, float time, Func<float> get, Action<float> set)
    {
        return Add(target, time, d =>
        {
            float from = get();
            d.apply = r => { float v = from + (to - from) * r; set(v); return v; };
        });
    }

    // The vector with its x (axis 0) or y (axis 1) set.
    static Vector3 With(Vector3 v, int axis, float value)
    {
        if (axis == 0) { v.x = value; } else { v.y = value; }
        return v;
    }

    static float ZAngle(Transform t) { return 2 * MathF.Atan2(t.localRotation.z, t.localRotation.w) * 180 / MathF.PI; }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.position.x, v => t.position = With(t.position, 0, v));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.position.y, v => t.position = With(t.position, 1, v));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localPosition.x, v => t.localPosition = With(t.localPosition, 0, v));
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localScale.x, v => t.localScale = With(t.localScale, 0, v));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, d =>
        {
            Vector3 from = t.localScale;
            d.apply = r => { t.localScale = from + (to - from) * r; return r; };
        });
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => ZAngle(t), v => t.localRotation = Quaternion.Euler(0, 0, v));
    }

    public static LTDescr rotate(RectTransform rectTrans, float to, float time) { return rotateZ(rectTrans.gameObject, to, time); }

    // The alpha of the object's graphics, texts included.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        GameObject go = rectTrans.gameObject;
        Graphic[] graphics = go.components.OfType<Graphic>().ToArray();
        return Tween(go, to, time, () => graphics.Length > 0 ? graphics[0].color.a : 1, v =>
        {
            foreach (Graphic g in graphics) { Color c = g.color; c.a = v; g.color = c; }
        });
    }

    public static LTDescr alphaText(RectTransform rectTrans, float to, float time) { return alpha(rectTrans, to, time); }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        GameObject go = rectTrans.gameObject;
        Graphic[] graphics = go.components.OfType<Graphic>().ToArray();
        return Add(go, time, d =>
        {
            Color from = graphics.Length > 0 ? graphics[0].color : to;
            d.apply = r => { foreach (Graphic g in graphics) { g.color = Color.Lerp(from, to, r); } return r; };
        });
    }

    public static LTDescr colorText(RectTransform rectTrans, Color to, float time) { return color(rectTrans, to, time); }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, d => d.apply = r => { float v = from + (to - from) * r; callOnUpdate(v); return v; });
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return Add(gameObject, time, d => d.apply = r => { callOnUpdate(Color.Lerp(from, to, r)); return r; });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, d => { }).setOnComplete(callback);
    }

    public static LTDescr delayedCall(float delayTime, Action<object> callback)
    {
        LTDescr d = Add(null, delayTime, x => { });
        d._optional.onCompleteObject = callback;
        return d;
    }

    public static void cancel(GameObject gameObject) { cancel(gameObject, false); }

    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (LTDescr d in tweens.Where(x => x.target == gameObject).ToList())
        {
            Remove(d);
            if (callOnComplete) { Complete(d); }
        }
    }

    public static void cancel(int uniqueId)
    {
        foreach (LTDescr d in tweens.Where(x => x.id == uniqueId).ToList()) { Remove(d); }
    }

    static void Remove(LTDescr d)
    {
        d.removed = true;
        tweens.Remove(d);
    }

    static void Complete(LTDescr d)
    {
        if (d._optional.onComplete != null) { d._optional.onComplete(); }
        if (d._optional.onCompleteObject != null) { d._optional.onCompleteObject(d._optional.onCompleteParam); }
    }

    /// <summary>Called by the engine once a frame with the scaled seconds that passed.</summary>
    internal static void update(float dt)
    {
        foreach (LTDescr d in tweens.ToList())
        {
            if (d.removed) { continue; }
            if (d.target != null && d.target.destroyed) { Remove(d); continue; }
            if (d.delay > 0)
            {
                d.delay -= dt;
                if (d.delay > 0) { continue; }
            }
            if (!d.started) { d.started = true; d.begin(); }
            d.passed += dt;
            float r = d.time <= 0 ? 1 : Math.Min(d.passed / d.time, 1);
            float v = d.apply == null ? r : d.apply(d.reversed ? 1 - r : r);
            if (d._optional.onUpdateFloat != null) { d._optional.onUpdateFloat(v); }
            if (r < 1) { continue; }
            if (d.loopCount > 1 || d.loopCount < 0)
            {
                if (d.loopCount > 0) { d.loopCount--; }
                d.passed = 0;
                d.reversed = d.pingPong && !d.reversed;
                continue;
            }
            Remove(d);
            Complete(d);
        }
    }
}
