// Stand-in for the Unity engine: a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (value && this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy) Engine.Enabled(mb);
            }
        }
    }
}
