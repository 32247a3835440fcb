// Stand-in for the Unity engine: keeps its parameters; its controller may send the messages that the
// clips' events would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();

        void Set(string name, float value)
        {
            parameters[name] = value;
            if (runtimeAnimatorController != null) runtimeAnimatorController.Raise(this, name, value);
        }

        float Get(string name) { return parameters.TryGetValue(name, out float v) ? v : 0f; }

        public void SetFloat(string name, float value) { Set(name, value); }
        public float GetFloat(string name) { return Get(name); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return (int)Get(name); }
        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        /// <summary>
        /// Here a trigger stays at 1 until set again, while Unity clears a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { Set(name, 1f); }
    }
}
