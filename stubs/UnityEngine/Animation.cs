// Stand-in for UnityEngine's Animator and legacy Animation (not the engine's code): only what the project
// calls. There are no clips: an Animator plays one state per parameter change, an Animation one timed clip.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Experimental.Director;

namespace UnityEngine.Experimental.Director
{
    public enum DirectorUpdateMode { GameTime, Manual }
}

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal float time, stateLength;
        public float normalizedTime { get { return stateLength > 0 ? time / stateLength : 1f; } }
    }

    /// <summary>Stand-in for a clip's animation event: sent when the state started by setting parameter to value (or, with no parameter, the default state) reaches its end.</summary>
    [Serializable]
    public class AnimatorEvent
    {
        public string parameter;
        public bool value = true;
        public string message;
    }

    public class Animator : Behaviour
    {
        enum Kind { Bool, Trigger, Int }

        static readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        public float speed = 1;
        /// <summary>Stand-in: how long each state lasts, in seconds.</summary>
        public float stateLength = 0.25f;
        /// <summary>Stand-in for the clips' animation events.</summary>
        public List<AnimatorEvent> events = new List<AnimatorEvent>();
        [SerializeField] private DirectorUpdateMode _updateMode = DirectorUpdateMode.GameTime;

        readonly Dictionary<int, float> _values = new Dictionary<int, float>();
        readonly Dictionary<int, Kind> _kinds = new Dictionary<int, Kind>();
        float _stateTime;
        string _stateParameter;
        bool _stateValue, _stateEnded;

        /// <summary>Stand-in: the name of the last trigger set.</summary>
        public string lastTrigger { get; private set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                int hash = (int)h;
                lock (_names) _names[hash] = name;
                return hash;
            }
        }

        static string NameOf(int hash)
        {
            string n;
            lock (_names) return _names.TryGetValue(hash, out n) ? n : "#" + hash;
        }

        public void SetBool(string name, bool value) { Set(StringToHash(name), Kind.Bool, value ? 1 : 0); }
        public bool GetBool(string name) { return Get(StringToHash(name)) != 0; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { lastTrigger = NameOf(id); Set(id, Kind.Trigger, 1, true); }
        public void SetInteger(string name, int value) { Set(StringToHash(name), Kind.Int, value); }

        float Get(int id) { float v; return _values.TryGetValue(id, out v) ? v : 0; }

        void Set(int id, Kind kind, float value, bool always = false)
        {
            float old = Get(id);
            _kinds[id] = kind;
            _values[id] = value;
            if (!always && old == value) return;
            _stateParameter = NameOf(id);
            _stateValue = value != 0;
            _stateTime = 0;
            _stateEnded = false;
        }

        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { time = _stateTime, stateLength = stateLength };
        }

        public DirectorUpdateMode GetTimeUpdateMode() { return _updateMode; }
        public void SetTimeUpdateMode(DirectorUpdateMode mode) { _updateMode = mode; }

        /// <summary>Advances the current state by deltaTime × speed; triggers are consumed; at the state's end its events are sent.</summary>
        public void Update(float deltaTime)
        {
            foreach (var kv in new List<KeyValuePair<int, Kind>>(_kinds))
                if (kv.Value == Kind.Trigger) _values[kv.Key] = 0;
            _stateTime = Math.Min(float.MaxValue, _stateTime + Math.Max(0, deltaTime * speed));
            if (_stateEnded || _stateTime < stateLength) return;
            _stateEnded = true;
            foreach (var e in events.ToArray())
                if (e != null && (string.IsNullOrEmpty(e.parameter) ? _stateParameter == null : e.parameter == _stateParameter && e.value == _stateValue) && !string.IsNullOrEmpty(e.message))
                    gameObject.SendMessage(e.message);
        }

        /// <summary>As the engine does, an animator enabled again starts over in its default state.</summary>
        protected internal override void EngineEnable()
        {
            _stateParameter = null;
            _stateTime = 0;
            _stateEnded = false;
        }

        protected internal override void EngineUpdate(float deltaTime)
        {
            if (_updateMode == DirectorUpdateMode.Manual) return;
            Update(deltaTime);
        }
    }

    public class AnimationState
    {
        public float time;
        public bool enabled;
    }

    /// <summary>Legacy Animation with one clip of `length` seconds; it plays for that long, then stops.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>Stand-in: the length of the one clip, in seconds.</summary>
        public float length = 1f;
        readonly AnimationState _state = new AnimationState();

        public bool isPlaying { get { return _state.enabled; } }

        public bool Play()
        {
            if (!_state.enabled) { _state.enabled = true; _state.time = 0; }
            return true;
        }

        public void Stop() { _state.enabled = false; _state.time = 0; }

        public IEnumerator GetEnumerator() { return new[] { _state }.GetEnumerator(); }

        protected internal override void EngineUpdate(float deltaTime)
        {
            if (!_state.enabled) return;
            _state.time += deltaTime;
            if (_state.time >= length) Stop();
        }
    }
}
