// Stand-in for the Spine runtime 3.0-3.4 (namespaces Spine and Spine.Unity), without skeleton data
// files: what a skeleton file would hold of an animation, its length and its timed events, is the
// SkeletonAnimation's plain list `animations`, set in its prefab (an animation not listed lasts
// DefaultDuration and raises no Event). The skeleton keeps skin and attachments as plain readable
// state; nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    /// <summary>A keyed event raised by an animation; ToString() is its name.</summary>
    public class Event
    {
        public string Name { get; }
        public Event(string name) { Name = name; }
        public override string ToString() => Name;
    }

    /// <summary>One animation of the skeleton file: its length and its events, in time order.</summary>
    [System.Serializable]
    public class AnimationData
    {
        public string name;
        public float duration = 1f;
        public EventData[] events = new EventData[0];
    }

    /// <summary>An event key of an animation: its time in seconds and the event's name.</summary>
    [System.Serializable]
    public class EventData
    {
        public float time;
        public string name;
    }

    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        /// <summary>Last skin set, or null.</summary>
        public string SkinName { get; private set; }
        /// <summary>Slot name to attachment name (null = slot emptied).</summary>
        public IReadOnlyDictionary<string, string> Attachments => attachments;

        public void SetSkin(string skinName) { SkinName = skinName; }
        public void SetAttachment(string slotName, string attachmentName) { attachments[slotName] = attachmentName; }
    }

    /// <summary>Tracks of queued animations advanced by Update(delta). Event fires when play time
    /// passes an event's time (events timed past the end fire at the end); Complete fires at the end
    /// of each loop (loopCount = loops done), while the finishing entry is still current.</summary>
    public class AnimationState
    {
        /// <summary>Duration for animations the skeleton file does not list.</summary>
        public static float DefaultDuration = 1f;
        /// <summary>The skeleton file's animations by name.</summary>
        internal readonly Dictionary<string, AnimationData> animations = new Dictionary<string, AnimationData>();

        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        sealed class Entry
        {
            public string name; public bool loop; public float duration, startAfter, time, local; public int loops;
        }
        sealed class Track { public Entry current; public readonly Queue<Entry> queue = new Queue<Entry>(); }
        readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

        Track TrackAt(int index)
        {
            if (!tracks.TryGetValue(index, out Track t)) tracks[index] = t = new Track();
            return t;
        }

        Entry NewEntry(string name, bool loop)
        {
            float d = animations.TryGetValue(name, out AnimationData data) ? data.duration : DefaultDuration;
            return new Entry { name = name, loop = loop, duration = d > 0.001f ? d : 0.001f };
        }

        /// <summary>Plays name on the track at once, dropping whatever was playing or queued there.</summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track t = TrackAt(trackIndex);
            t.queue.Clear();
            t.current = NewEntry(animationName, loop);
        }

        /// <summary>Queues name after the track's last entry: delay &gt; 0 counts from that entry's
        /// start, delay &lt;= 0 from the end of its first loop (plus delay). On an empty track it
        /// plays at once.</summary>
        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track t = TrackAt(trackIndex);
            Entry e = NewEntry(animationName, loop);
            if (t.current == null) { t.current = e; return; }
            Entry last = t.current;
            foreach (Entry q in t.queue) last = q;
            e.startAfter = delay > 0 ? delay : System.Math.Max(0f, last.duration + delay);
            t.queue.Enqueue(e);
        }

        public void Update(float delta)
        {
            if (delta <= 0) return;
            foreach (int index in new List<int>(tracks.Keys))
            {
                Track t = tracks[index];
                float remaining = delta;
                while (t.current != null)
                {
                    Entry cur = t.current;
                    Entry next = t.queue.Count > 0 ? t.queue.Peek() : null;
                    bool switches = next != null && remaining >= next.startAfter - cur.time;
                    float step = switches ? System.Math.Max(0f, next.startAfter - cur.time) : remaining;
                    if (!Advance(index, t, cur, step)) break; // a handler changed this track
                    if (!switches) break;
                    remaining -= step;
                    t.current = t.queue.Dequeue();
                }
            }
        }

        // Plays cur on for step seconds; false if a handler replaced the track's entry meanwhile.
        bool Advance(int index, Track t, Entry cur, float step)
        {
            cur.time += step;
            while (step > 0)
            {
                if (!cur.loop && cur.loops > 0) return true; // held on its last frame
                float seg = System.Math.Min(step, cur.duration - cur.local);
                bool reachesEnd = step >= cur.duration - cur.local;
                if (animations.TryGetValue(cur.name, out AnimationData data))
                {
                    foreach (EventData ev in data.events)
                    {
                        if (ev.time >= cur.local && (ev.time < cur.local + seg || reachesEnd))
                        {
                            Event?.Invoke(this, index, new Spine.Event(ev.name));
                            if (t.current != cur) return false;
                        }
                    }
                }
                step -= seg;
                cur.local += seg;
                if (reachesEnd)
                {
                    cur.loops++;
                    cur.local = 0;
                    Complete?.Invoke(this, index, cur.loops);
                    if (t.current != cur) return false;
                }
            }
            return true;
        }

        /// <summary>Name of the animation playing on track 0, or "" when none.</summary>
        public override string ToString()
        {
            return tracks.TryGetValue(0, out Track t) && t.current != null ? t.current.name : "";
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Component holding a skeleton and its animation state; Update advances the state by
    /// Time.deltaTime.</summary>
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.Skeleton skeleton = new Spine.Skeleton();
        /// <summary>The skeleton file's animations, as the prefab sets them.</summary>
        public Spine.AnimationData[] animations = new Spine.AnimationData[0];

        // Fresh per instance, so a copied component never shares its state with the original.
        void Awake()
        {
            state = new Spine.AnimationState();
            skeleton = new Spine.Skeleton();
            foreach (Spine.AnimationData data in animations)
            {
                state.animations[data.name] = data;
            }
        }

        void Update()
        {
            state.Update(UnityEngine.Time.deltaTime);
        }
    }
}
