// Stand-in for the Unity engine: what every component has, its game object and transform.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectOwner;
        [NonSerialized] internal long sequence;

        public GameObject gameObject { get { return gameObjectOwner; } }
        public Transform transform { get { return gameObjectOwner.transform; } }
        public string tag { get { return gameObjectOwner.tag; } set { gameObjectOwner.tag = value; } }
        public override string name { get { return gameObjectOwner.name; } }

        public bool CompareTag(string t) { return gameObjectOwner.CompareTag(t); }
        /// <summary>
        /// Unity's Component also has GetComponents and GetComponentInChildren, which this stub
        /// lacks.
        /// </summary>
        public T GetComponent<T>() where T : class { return gameObjectOwner.GetComponent<T>(); }
        public T GetComponentInParent<T>() where T : class { return gameObjectOwner.GetComponentInParent<T>(); }
    }
}
