// Stand-in for Unity's legacy Animation: clips added by the host carry AnimationEvents; playing a clip advances its state's
// time by deltaTime * speed each frame and calls each event's method on the object's MonoBehaviours when its time is reached.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's AnimationEvent also carries float, int and object parameters; this stub keeps only
    /// the string one, which is what Tick passes to the receiver.
    /// </summary>
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        /// <summary>
        /// Settable here, while Unity's AnimationClip.length is read-only.
        /// </summary>
        public float length { get; set; }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public sealed class AnimationState
    {
        internal int nextEvent, startFrame;
        internal string name;
        internal AnimationClip clip;
        internal float time;
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] readonly List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] AnimationState current;
        [NonSerialized] int plays;
        List<(AnimationClip clip, string name)> clips = new List<(AnimationClip, string)>();

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.RemoveAll(x => x.name == newName);
            clips.Add((clip, newName));
            states.RemoveAll(s => s.name == newName);
        }

        public IEnumerator GetEnumerator() => States().GetEnumerator();

        List<AnimationState> States()
        {
            foreach (var (c, n) in clips)
                if (!states.Exists(s => s.name == n)) states.Add(new AnimationState { name = n, clip = c });
            return states;
        }

        public bool Play()
        {
            AnimationState s = States().Find(x => x.clip == clip) ?? (states.Count > 0 ? states[0] : null);
            return s != null && Play(s.name);
        }

        /// <summary>Starts the clip from its beginning unless it is already playing; false when there is no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationState s = States().Find(x => x.name == animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (s == current) return true;
            Stop();
            current = s;
            s.startFrame = EngineHost.frame;
            plays++;
            return true;
        }

        public void Stop()
        {
            current = null;
            foreach (AnimationState s in states) { s.time = 0; s.nextEvent = 0; }
        }

        internal void Tick()
        {
            AnimationState s = current;
            if (s == null) return;
            if (s.startFrame != EngineHost.frame) s.time += Time.deltaTime * s.speed;
            int play = plays;
            while (current == s && plays == play && s.nextEvent < s.clip.events.Count && s.clip.events[s.nextEvent].time <= s.time + 1e-4f)
            {
                AnimationEvent ev = s.clip.events[s.nextEvent++];
                if (!EngineHost.Send(gameObject, ev.functionName, ev.stringParameter))
                    Debug.LogError("'" + name + "' AnimationEvent '" + ev.functionName + "' has no receiver! Are you missing a component?");
            }
            // Unity can loop a clip by its wrap mode; this stub always stops once the clip's
            // length is reached.
            if (current == s && plays == play && s.time + 1e-4f >= s.clip.length) Stop();   // same tolerance as the events
        }
    }
}
