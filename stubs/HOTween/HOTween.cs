// Stand-in for HOTween v1 (Holoville.HOTween): tweens of fields/properties found by reflection on the target, driven
// once per frame by the engine stand-in's Host with scaled time (Time.deltaTime). Supported value types: float, int,
// Vector2, Vector3, Color and string (the text turns into the end string). No overwrite manager, as HOTween's default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInQuad, EaseOutQuad, EaseInBack, EaseOutBack, EaseOutBounce }

    public enum LoopType { Restart, Yoyo }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// A tween without Ease() uses EaseOutQuad in this stub, unlike HOTween, whose default ease
        /// type is EaseOutExpo.
        /// </summary>
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenDelegate.TweenCallback onStepComplete;

        public TweenParms Prop(string propName, object endVal) { props.Add(new KeyValuePair<string, object>(propName, endVal)); return this; }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms Delay(float delay) { this.delay = delay; return this; }
        /// <summary>Number of loop steps; -1 = forever.</summary>
        public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        /// <summary>Called at the end of each loop step (and at the end of a one-shot tween).</summary>
        public TweenParms OnStepComplete(TweenDelegate.TweenCallback function) { onStepComplete = function; return this; }
    }

    public class Tweener
    {
        class PropTween { public string name; public FieldInfo field; public PropertyInfo prop; public object start, end, given; public Type type; }

        internal readonly object target;
        readonly float duration;
        readonly TweenParms p;
        readonly List<PropTween> props = new List<PropTween>();
        readonly bool isFrom;
        readonly float amplitude, period;
        float delayLeft, elapsed;
        int steps;
        bool startedUp;
        internal bool finished;

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom = false, float amplitude = 0, float period = 0)
        {
            this.target = target; this.duration = duration; p = parms; this.isFrom = isFrom;
            this.amplitude = amplitude; this.period = period;
            delayLeft = parms.delay;
            foreach (var kv in parms.props)
            {
                var pt = new PropTween { name = kv.Key, given = kv.Value };
                for (var t = target.GetType(); t != null && pt.field == null && pt.prop == null; t = t.BaseType)
                {
                    var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    pt.prop = t.GetProperty(kv.Key, flags);
                    if (pt.prop != null && !(pt.prop.CanRead && pt.prop.CanWrite)) pt.prop = null;
                    if (pt.prop == null) pt.field = t.GetField(kv.Key, flags);
                }
                if (pt.field == null && pt.prop == null)
                {
                    UnityEngine.Debug.LogWarning($"HOTween: {target.GetType().Name} has no property or field '{kv.Key}'; it won't be tweened.");
                    continue;
                }
                pt.type = pt.field?.FieldType ?? pt.prop.PropertyType;
                props.Add(pt);
            }
        }

        bool TargetGone => target is UnityEngine.Object o && o == null;
        object Get(PropTween pt) => pt.field != null ? pt.field.GetValue(target) : pt.prop.GetValue(target);
        void Set(PropTween pt, object v) { if (pt.field != null) pt.field.SetValue(target, v); else pt.prop.SetValue(target, v); }

        static object ToType(object v, Type t)
        {
            if (v == null) return null;
            if (t.IsInstanceOfType(v)) return v;
            if (t == typeof(UnityEngine.Vector3) && v is UnityEngine.Vector2 v2) return (UnityEngine.Vector3)v2;
            if (t == typeof(UnityEngine.Vector2) && v is UnityEngine.Vector3 v3) return (UnityEngine.Vector2)v3;
            if (t == typeof(UnityEngine.Color) && v is UnityEngine.Color32 c32) return (UnityEngine.Color)c32;
            if (t == typeof(string)) return v.ToString();
            return Convert.ChangeType(v, t);
        }

        void StartUp()
        {
            startedUp = true;
            foreach (var pt in props)
            {
                var current = Get(pt);
                var given = ToType(pt.given, pt.type);
                pt.start = isFrom ? given : current;
                pt.end = isFrom ? current : given;
            }
        }

        static object Lerp(object a, object b, float t)
        {
            switch (a)
            {
                case float f: return f + ((float)b - f) * t;
                case int i: return (int)Math.Round(i + ((int)b - i) * t);
                case double d: return d + ((double)b - d) * t;
                case UnityEngine.Vector3 v: return UnityEngine.Vector3.LerpUnclamped(v, (UnityEngine.Vector3)b, t);
                case UnityEngine.Vector2 v: var w = (UnityEngine.Vector2)b; return new UnityEngine.Vector2(v.x + (w.x - v.x) * t, v.y + (w.y - v.y) * t);
                case UnityEngine.Color c:
                    var e = (UnityEngine.Color)b;
                    return new UnityEngine.Color(c.r + (e.r - c.r) * t, c.g + (e.g - c.g) * t, c.b + (e.b - c.b) * t, c.a + (e.a - c.a) * t);
                case string s:
                    var end = (string)b ?? "";
                    int n = (int)Math.Round(end.Length * Math.Max(0f, Math.Min(1f, t)));
                    return end.Substring(0, n) + (s.Length > n ? s.Substring(n) : "");
                // In this stub, any other value type, such as Quaternion, Rect or Vector4, keeps
                // its start value until t reaches 1 and then jumps to the end value. HOTween
                // instead has plugins that tween those types smoothly.
                default: return t < 1 ? a : b;
            }
        }

        float Ease(float t)
        {
            const float s = 1.70158f;
            if (isFrom)
            {
                // Shake: an elastic settle from the given values back to the start.
                if (t <= 0) return 0; if (t >= 1) return 1;
                float per = period > 0 ? period / Math.Max(duration, 1e-4f) : 0.3f;
                float amp = Math.Max(amplitude, 1f);
                float sh = per / (2 * (float)Math.PI) * (float)Math.Asin(1 / amp);
                return amp * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - sh) * (2 * Math.PI) / per) + 1;
            }
            switch (p.ease)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return -t * (t - 2);
                case EaseType.EaseInBack: return t * t * ((s + 1) * t - s);
                case EaseType.EaseOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case EaseType.EaseOutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t;
            }
        }

        void Apply(float t)
        {
            bool back = p.loopType == LoopType.Yoyo && steps % 2 == 1;
            float e = Ease(back ? 1 - t : t);
            if (back && t >= 1) e = 0;
            if (!back && t >= 1) e = 1;
            foreach (var pt in props) Set(pt, Lerp(pt.start, pt.end, e));
        }

        /// <summary>Advances by dt seconds; returns false once the tween is over.</summary>
        internal bool Update(float dt)
        {
            if (finished) return false;
            if (TargetGone) { finished = true; return false; }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return true;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!startedUp) StartUp();
            elapsed += dt;
            while (elapsed >= duration - 1e-4f)
            {
                Apply(1);
                elapsed = Math.Max(0, elapsed - duration);
                steps++;
                bool last = p.loops >= 0 && steps >= Math.Max(1, p.loops);
                if (last) finished = true;
                if (p.onStepComplete != null)
                {
                    try { p.onStepComplete(); }
                    catch (Exception ex) { UnityEngine.Debug.LogException(ex); }
                }
                if (finished || TargetGone) { finished = true; return false; }
                if (duration <= 0) { elapsed = 0; return true; }
            }
            Apply(elapsed / duration);
            return true;
        }
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(object target, float duration, TweenParms parms) => Add(new Tweener(target, duration, parms));
        public static Tweener To(object target, float duration, string propName, object endVal) =>
            Add(new Tweener(target, duration, new TweenParms().Prop(propName, endVal)));
        /// <summary>Shakes the given properties: they jump to the given values and settle back elastically to where they were.</summary>
        public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period) =>
            Add(new Tweener(target, duration, parms, true, amplitude, period));

        /// <summary>Stops every tween of the target where it is (no callbacks); returns how many were stopped.</summary>
        public static int Kill(object target)
        {
            int n = 0;
            foreach (var t in tweens.Where(t => ReferenceEquals(t.target, target) && !t.finished)) { t.finished = true; n++; }
            tweens.RemoveAll(t => t.finished);
            return n;
        }

        public static bool IsTweening(object target) => tweens.Any(t => ReferenceEquals(t.target, target) && !t.finished);

        static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToList()) t.Update(dt);
            tweens.RemoveAll(t => t.finished);
        }

        internal static void Clear() => tweens.Clear();
    }
}
