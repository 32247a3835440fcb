// Stand-in for the Unity engine: an animation controller. It holds the events that its clips would raise:
// when a parameter reaches a value, or when the object is enabled, a named message goes to the object
// after a delay.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        class ClipEvent
        {
            public string parameter;
            public float value;
            public string message;
            public float delay;
        }

        readonly List<ClipEvent> events = new List<ClipEvent>();

        /// <summary>When the parameter is set to the value (or, with a null parameter, when the object is
        /// enabled), the message goes to the object after the delay.</summary>
        public void AddEvent(string parameter, float value, string message, float delay)
        {
            events.Add(new ClipEvent { parameter = parameter, value = value, message = message, delay = delay });
        }

        internal void Raise(Animator animator, string parameter, float value)
        {
            foreach (ClipEvent e in events)
            {
                if (e.parameter == parameter && (parameter == null || e.value == value))
                    Engine.Invoke(animator.gameObject, e.message, e.delay);
            }
        }
    }
}
