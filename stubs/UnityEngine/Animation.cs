// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, AnimationCurve, AnimationEvent (Unity 4 legacy animation): clips are timers with a length, events and position curves; a playing clip advances with scaled time * speed in Engine's frame loop, sends each event's function as a message to its GameObject at the event's time, and stops at its end. The default clip plays when the object becomes active where playAutomatically is set.
//
// Host API: new AnimationClip { name = "Show", length = 1f }, clip.AddEvent(new AnimationEvent
// { time = 0.5f, functionName = "OnShown" }), clip.SetCurve("Child", typeof(Transform), "localPosition.x",
// AnimationCurve.Linear(0, -100, 1, 0)), animation.AddClip(clip, "Show"), animation.clip = clip (the default clip).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only time and functionName are kept; Unity's AnimationEvent also carries floatParameter,
    /// intParameter, stringParameter and objectReferenceParameter, while FireEvents here always
    /// sends the function with a null argument.
    /// </summary>
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField]
        private float lengthValue;

        [SerializeField]
        private List<AnimationEvent> eventList = new List<AnimationEvent>();

        /// <summary>Seconds (settable here, as the clip's data would give it).</summary>
        public float length
        {
            get { return lengthValue; }
            set { lengthValue = value; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
            eventList.Sort((a, b) => a.time.CompareTo(b.time));
        }

        internal List<AnimationEvent> Events
        {
            get { return eventList; }
        }

        private readonly List<PositionCurve> curves = new List<PositionCurve>();

        /// <summary>Animates a Transform's localPosition.x, .y or .z of the child at relativePath ("" for the object itself).</summary>
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            // The type argument is ignored and the axis comes from the last letter of
            // propertyName, so a name not ending in x, y or z gives -1 and Sample writes the
            // position back unchanged; a null curve is stored and makes Sample throw, where
            // Unity's SetCurve removes the curve.
            curves.Add(new PositionCurve { Path = relativePath, Axis = "xyz".IndexOf(propertyName[propertyName.Length - 1]), Curve = curve });
        }

        internal void Sample(Transform root, float time)
        {
            foreach (var curve in curves)
            {
                var target = curve.Path.Length == 0 ? root : root.Find(curve.Path);
                if (target == null)
                {
                    continue;
                }
                var position = target.localPosition;
                var value = curve.Curve.Evaluate(time);
                switch (curve.Axis)
                {
                    case 0: position.x = value; break;
                    case 1: position.y = value; break;
                    case 2: position.z = value; break;
                }
                target.localPosition = position;
            }
        }

        private sealed class PositionCurve
        {
            public string Path;
            public int Axis;
            public AnimationCurve Curve;
        }
    }

    /// <summary>Stand-in for UnityEngine.AnimationCurve: values between keys are interpolated linearly.</summary>
    public sealed class AnimationCurve
    {
        private readonly float[] times;
        private readonly float[] values;

        private AnimationCurve(float[] times, float[] values)
        {
            this.times = times;
            this.values = values;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });
        }

        public float Evaluate(float time)
        {
            if (time <= times[0])
            {
                return values[0];
            }
            if (time >= times[1])
            {
                return values[1];
            }
            return values[0] + (values[1] - values[0]) * (time - times[0]) / (times[1] - times[0]);
        }
    }

    public sealed class AnimationState
    {
        internal bool playing;
        internal int playId;
        internal bool fresh;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
            speed = 1f;
        }

        public string name { get; private set; }

        public AnimationClip clip { get; private set; }

        public float speed { get; set; }

        public float time { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField]
        private AnimationClip defaultClip;

        [SerializeField]
        private List<AnimationClip> clipList = new List<AnimationClip>();

        [SerializeField]
        private List<string> clipNames = new List<string>();

        public bool playAutomatically = true;

        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private bool wasActive;

        /// <summary>The default clip (also reachable by its name).</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && GetClip(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            var index = clipNames.IndexOf(newName);
            if (index >= 0)
            {
                clipList[index] = clip;
            }
            else
            {
                clipNames.Add(newName);
                clipList.Add(clip);
            }
            states[newName] = new AnimationState(newName, clip);
        }

        public AnimationClip GetClip(string name)
        {
            var index = clipNames.IndexOf(name);
            return index >= 0 ? clipList[index] : null;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return states.TryGetValue(name, out state) ? state : null;
            }
        }

        public bool Play()
        {
            return defaultClip != null && Play(defaultClip.name);
        }

        /// <summary>Plays the named clip from its start (stopping the others).</summary>
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found! (" + name + ")");
                return false;
            }
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                return false;
            }
            foreach (var other in states.Values)
            {
                other.playing = false;
            }
            state.time = 0f;
            state.playing = true;
            state.fresh = true;
            state.playId++;
            return true;
        }

        /// <summary>
        /// Internal here, so scripts cannot call it; Unity's Animation.Stop() and Stop(string) are
        /// public.
        /// </summary>
        internal void Stop()
        {
            foreach (var state in states.Values)
            {
                state.playing = false;
                state.time = 0f;
            }
        }

        internal override void Cloned()
        {
            states = new Dictionary<string, AnimationState>();
            for (var i = 0; i < clipNames.Count; i++)
            {
                states[clipNames[i]] = new AnimationState(clipNames[i], clipList[i]);
            }
            wasActive = false;
        }

        internal void ActiveChanged(bool active)
        {
            if (active && !wasActive)
            {
                wasActive = true;
                if (playAutomatically && defaultClip != null)
                {
                    Play();
                }
            }
            else if (!active && wasActive)
            {
                wasActive = false;
                Stop();
            }
        }

        internal void Tick(float deltaTime)
        {
            foreach (var state in new List<AnimationState>(states.Values))
            {
                if (!state.playing)
                {
                    continue;
                }
                var id = state.playId;
                var from = state.fresh ? -1f : state.time;
                state.fresh = false;
                var to = state.time + deltaTime * state.speed;
                var length = state.length;
                state.time = to;
                if (state.clip != null)
                {
                    state.clip.Sample(transform, to);
                }
                if (!FireEvents(state, id, from, to))
                {
                    continue;
                }
                // Every clip ends as with WrapMode.Once, stopping and rewinding to 0; this stub
                // has no wrapMode, so Unity's looping or clamped clips are not modelled.
                if (to >= length)
                {
                    state.playing = false;
                    state.time = 0f;
                }
            }
        }

        private bool FireEvents(AnimationState state, int id, float from, float to)
        {
            if (state.clip == null)
            {
                return true;
            }
            foreach (var evt in state.clip.Events.ToArray())
            {
                if (evt.time > from && evt.time <= to && !string.IsNullOrEmpty(evt.functionName))
                {
                    gameObject.SendMessage(evt.functionName, null, SendMessageOptions.RequireReceiver);
                    if (isDestroyed || !state.playing || state.playId != id)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
