// Stand-in for part of the Unity engine: Animator (Mecanim parameters, with events bound to a
// parameter by the host in place of the animation assets), legacy Animation with its
// AnimationState clips (length, optional local-position keys, timed events) and WrapMode.
// Nothing is drawn; only parameter values, clip times, the animated local position and the
// animation events are real.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public class Animator : Behaviour
    {
        // What an animation asset would call: a method, after a delay, once its parameter turned true.
        sealed class Binding
        {
            public float delay;
            public string method;
            public object argument;
        }

        sealed class Pending
        {
            public int parameter;
            public Binding binding;
            public float elapsed;
        }

        Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        Dictionary<int, int> m_Integers = new Dictionary<int, int>();
        HashSet<int> m_Triggers = new HashSet<int>();
        Dictionary<int, List<Binding>> m_Events = new Dictionary<int, List<Binding>>();
        List<Pending> m_Pending = new List<Pending>();
        // Every name given, by its id, for the host to print.
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        // FNV-1a over the characters: the same name gives the same id in every run.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash ^= c;
                hash *= 16777619;
            }
            s_Names[(int)hash] = name;
            return (int)hash;
        }

        // The host's side: the names of the bools and triggers that are true.
        public IEnumerable<string> TrueBools
        {
            get
            {
                foreach (KeyValuePair<int, bool> pair in m_Bools)
                {
                    if (pair.Value)
                        yield return s_Names[pair.Key];
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            SetFlag(StringToHash(name), value);
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(StringToHash(name), out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[StringToHash(name)] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(StringToHash(name), out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            m_Integers[StringToHash(name)] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return m_Integers.TryGetValue(StringToHash(name), out value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        // A trigger stays set until an event it started has fired, or until it is reset.
        public void SetTrigger(int id)
        {
            m_Triggers.Add(id);
            SetFlag(id, true);
        }

        public void ResetTrigger(string name)
        {
            int id = StringToHash(name);
            m_Triggers.Add(id);
            SetFlag(id, false);
        }

        // The host's side: when that bool or trigger turns true, after delay seconds of animator
        // time, call method on the scripts of this object.
        public void AddEvent(string parameter, float delay, string method)
        {
            AddEvent(parameter, delay, method, null);
        }

        public void AddEvent(string parameter, float delay, string method, object argument)
        {
            int id = StringToHash(parameter);
            List<Binding> list;
            if (!m_Events.TryGetValue(id, out list))
            {
                list = new List<Binding>();
                m_Events[id] = list;
            }
            list.Add(new Binding { delay = delay, method = method, argument = argument });
        }

        // Turning true starts the parameter's events; turning false before they fire cancels them,
        // as the transition back means the clip's events never come.
        void SetFlag(int id, bool value)
        {
            bool was;
            m_Bools.TryGetValue(id, out was);
            m_Bools[id] = value;
            if (!was && value)
            {
                List<Binding> list;
                if (m_Events.TryGetValue(id, out list))
                {
                    foreach (Binding binding in list)
                        m_Pending.Add(new Pending { parameter = id, binding = binding });
                }
            }
            else if (was && !value)
            {
                m_Pending.RemoveAll(p => p.parameter == id);
            }
        }

        void Step(float deltaTime)
        {
            foreach (Pending pending in m_Pending.ToArray())
            {
                if (m_Destroyed || !enabled || !gameObject.activeInHierarchy)
                    return;
                if (!m_Pending.Contains(pending))
                    continue;
                pending.elapsed += deltaTime;
                if (pending.elapsed < pending.binding.delay - 1e-5f)
                    continue;
                m_Pending.Remove(pending);
                if (m_Triggers.Contains(pending.parameter))
                    m_Bools[pending.parameter] = false;
                Player.SendMessageToObject(gameObject, pending.binding.method, pending.binding.argument);
            }
        }

        // Animator time runs only while the Animator is enabled and its object active.
        internal static void FrameStep(float deltaTime)
        {
            if (deltaTime <= 0f)
                return;
            foreach (Animator animator in FindObjectsOfType<Animator>())
            {
                if (animator && animator.enabled && animator.gameObject.activeInHierarchy)
                    animator.Step(deltaTime);
            }
        }

        // The copy keeps the values and the events, in tables of its own; nothing is pending on it.
        internal override void OnCloned()
        {
            base.OnCloned();
            m_Bools = new Dictionary<int, bool>(m_Bools);
            m_Floats = new Dictionary<int, float>(m_Floats);
            m_Integers = new Dictionary<int, int>(m_Integers);
            m_Triggers = new HashSet<int>(m_Triggers);
            Dictionary<int, List<Binding>> events = new Dictionary<int, List<Binding>>();
            foreach (KeyValuePair<int, List<Binding>> pair in m_Events)
                events[pair.Key] = new List<Binding>(pair.Value);
            m_Events = events;
            m_Pending = new List<Pending>();
        }
    }

    public sealed class AnimationState
    {
        struct PositionKey
        {
            public float time;
            public Vector3 position;
        }

        internal struct ClipEvent
        {
            public float time;
            public string method;
            public object argument;
        }

        readonly string m_Name;
        readonly float m_Length;
        float m_Time;
        bool m_Enabled;
        float m_Speed = 1f;
        WrapMode m_WrapMode = WrapMode.Once;
        List<PositionKey> m_Keys = new List<PositionKey>();
        internal List<ClipEvent> m_Events = new List<ClipEvent>();
        // Changes whenever the clip is started, stopped or its time is set, so that a frame's
        // advance can tell that an event it called has moved the clip, and that the events at the
        // clip's new time have not been called yet.
        internal int m_Serial;
        internal int m_AdvancedSerial;

        internal AnimationState(string name, float length)
        {
            m_Name = name;
            m_Length = length;
        }

        public string name { get { return m_Name; } }
        public float length { get { return m_Length; } }

        public float time
        {
            get { return m_Time; }
            set
            {
                m_Time = value;
                m_Serial++;
            }
        }

        public float normalizedTime
        {
            get { return m_Length > 0f ? m_Time / m_Length : 0f; }
            set { time = value * m_Length; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        // Playing; a disabled clip keeps its time until it is enabled again.
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        internal bool hasPositionKeys { get { return m_Keys.Count > 0; } }

        // The host's side: while the clip plays, the Animation's transform.localPosition follows
        // these keys, linear between them, held at the first and last key outside them.
        public void AddPositionKey(float time, Vector3 localPosition)
        {
            int i = m_Keys.Count;
            while (i > 0 && m_Keys[i - 1].time > time)
                i--;
            m_Keys.Insert(i, new PositionKey { time = time, position = localPosition });
        }

        // The host's side: call method on the scripts of the Animation's object when the clip
        // time crosses time.
        public void AddEvent(float time, string method)
        {
            AddEvent(time, method, null);
        }

        public void AddEvent(float time, string method, object argument)
        {
            int i = m_Events.Count;
            while (i > 0 && m_Events[i - 1].time > time)
                i--;
            m_Events.Insert(i, new ClipEvent { time = time, method = method, argument = argument });
        }

        internal Vector3 SamplePosition(float t)
        {
            if (t <= m_Keys[0].time)
                return m_Keys[0].position;
            for (int i = 1; i < m_Keys.Count; i++)
            {
                if (t < m_Keys[i].time)
                {
                    PositionKey a = m_Keys[i - 1], b = m_Keys[i];
                    return Vector3.Lerp(a.position, b.position, (t - a.time) / (b.time - a.time));
                }
            }
            return m_Keys[m_Keys.Count - 1].position;
        }

        internal void Start()
        {
            m_Time = 0f;
            m_Enabled = true;
            m_Serial++;
        }

        internal void Stop()
        {
            m_Time = 0f;
            m_Enabled = false;
            m_Serial++;
        }

        // Set by the frame's advance: no restart is signalled.
        internal void Advance(float time)
        {
            m_Time = time;
        }

        // The same clip for another Animation, stopped at 0.
        internal AnimationState Clone()
        {
            AnimationState copy = new AnimationState(m_Name, m_Length);
            copy.m_Speed = m_Speed;
            copy.m_WrapMode = m_WrapMode;
            copy.m_Keys = new List<PositionKey>(m_Keys);
            copy.m_Events = new List<ClipEvent>(m_Events);
            return copy;
        }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> m_States = new List<AnimationState>();

        // The host's side: a clip of that name and length (a clip of the same name is replaced).
        public AnimationState AddClip(string name, float length)
        {
            AnimationState state = new AnimationState(name, length);
            for (int i = 0; i < m_States.Count; i++)
            {
                if (m_States[i].name == name)
                {
                    m_States[i] = state;
                    return state;
                }
            }
            m_States.Add(state);
            return state;
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in m_States)
                {
                    if (state.name == name)
                        return state;
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_States)
                {
                    if (state.enabled)
                        return true;
                }
                return false;
            }
        }

        // The first clip.
        public bool Play()
        {
            return m_States.Count > 0 && Play(m_States[0].name);
        }

        // Stops the other clips; a clip already playing keeps its time, any other starts from 0.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found! "
                    + "Please attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
                return false;
            }
            foreach (AnimationState other in m_States)
            {
                if (other != state && other.enabled)
                    other.Stop();
            }
            if (!state.enabled)
                state.Start();
            return true;
        }

        // Stopping also rewinds, as in Unity.
        public void Stop()
        {
            foreach (AnimationState state in m_States)
                state.Stop();
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public void Rewind(string name)
        {
            AnimationState state = this[name];
            if (state != null)
                state.time = 0f;
        }

        void Step(float deltaTime)
        {
            foreach (AnimationState state in m_States.ToArray())
            {
                if (m_Destroyed || !enabled || !gameObject.activeInHierarchy)
                    return;
                if (state.enabled)
                    Advance(state, deltaTime);
            }
        }

        // Moves the clip on by deltaTime: the transform follows the keys, then the events crossed
        // are called in order. A Once clip that reaches its length is sampled there, calls its
        // events up to and including the length, then stops with its time back to 0. A Loop clip
        // calls its events again on each loop.
        void Advance(AnimationState state, float deltaTime)
        {
            int serial = state.m_Serial;
            bool includeStart = state.m_AdvancedSerial != serial;
            state.m_AdvancedSerial = serial;
            float length = state.length;
            float from = state.time;
            float to = from + deltaTime * state.speed;
            bool loop = state.wrapMode == WrapMode.Loop && length > 0f;
            bool finished = false;
            int wraps = 0;
            if (loop)
            {
                while (to >= length && wraps < 1000)
                {
                    to -= length;
                    wraps++;
                }
                if (to < 0f)
                    to = 0f;
            }
            else if (to >= length)
            {
                to = length;
                finished = true;
            }
            else if (to < 0f)
            {
                to = 0f;
                finished = true;
            }
            state.Advance(to);
            if (state.hasPositionKeys)
                transform.localPosition = state.SamplePosition(to);

            // The events crossed: (from, to], with from itself if the clip was just started or
            // moved there; across a loop, up to the end of the clip, then each new loop from 0.
            List<AnimationState.ClipEvent> crossed = new List<AnimationState.ClipEvent>();
            if (wraps > 0)
            {
                Collect(state, from, includeStart, length, crossed);
                for (int i = 1; i < wraps; i++)
                    Collect(state, 0f, true, length, crossed);
                Collect(state, 0f, true, to, crossed);
            }
            else
            {
                Collect(state, from, includeStart, to, crossed);
            }
            foreach (AnimationState.ClipEvent e in crossed)
            {
                Player.SendMessageToObject(gameObject, e.method, e.argument);
                if (state.m_Serial != serial || !state.enabled || m_Destroyed)
                    return;
            }
            if (finished)
                state.Stop();
        }

        static void Collect(AnimationState state, float from, bool includeFrom, float to, List<AnimationState.ClipEvent> crossed)
        {
            foreach (AnimationState.ClipEvent e in state.m_Events)
            {
                if ((e.time > from || (includeFrom && e.time == from)) && e.time <= to)
                    crossed.Add(e);
            }
        }

        internal static void FrameStep(float deltaTime)
        {
            if (deltaTime <= 0f)
                return;
            foreach (Animation animation in FindObjectsOfType<Animation>())
            {
                if (animation && animation.enabled && animation.gameObject.activeInHierarchy)
                    animation.Step(deltaTime);
            }
        }

        // The copy has its own clips, with the same keys and events, stopped at 0.
        internal override void OnCloned()
        {
            base.OnCloned();
            List<AnimationState> states = new List<AnimationState>();
            foreach (AnimationState state in m_States)
                states.Add(state.Clone());
            m_States = states;
        }
    }
}
