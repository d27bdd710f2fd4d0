// Stand-in for UnityEngine.Events' UnityEvent and UnityAction (not the engine's code): only what the project
// calls. Only runtime listeners; like Unity's, they are not copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> _calls;
        List<UnityAction<T0>> Calls { get { return _calls ?? (_calls = new List<UnityAction<T0>>()); } }

        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in Calls.ToArray()) c(arg0); }
    }
}
