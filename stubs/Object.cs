// Stand-in for the Unity engine: the base of every engine object. A destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate rebuilds a whole object tree by reflection and then points each copied field at
    /// its copy, while the Find helpers and Destroy go through Engine's list of objects.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name, where Unity appends the type in brackets.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Copies a whole object tree, or a component's object tree, and returns the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component) RepointFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            Engine.Created(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            Transform t = copy.transform;
            map[source.transform] = t;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (t is RectTransform) ((RectTransform)t).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, t, map);
            return copy;
        }

        static void RepointFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsLiteral || f.IsInitOnly) continue;
                    // Private fields declared outside the engine assembly are not copied, so they
                    // keep their constructed values even with [SerializeField], which Unity would
                    // copy.
                    if (!(f.IsPublic || type.Assembly == typeof(Object).Assembly)) continue;
                    object value = f.GetValue(from);
                    f.SetValue(to, Repoint(value, map));
                }
            }
        }

        static object Repoint(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object copy)) return copy;
            if (value is Array array && value.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                var arrayCopy = Array.CreateInstance(value.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Repoint(array.GetValue(i), map), i);
                return arrayCopy;
            }
            if (value is Array plain) return plain.Clone();
            if (value is IList list && value.GetType().IsGenericType)
            {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) listCopy.Add(Repoint(item, map));
                return listCopy;
            }
            // Other reference values, plain class instances included, are shared with the copy,
            // where Unity gives a serializable class instance its own copy.
            return value;
        }

        /// <summary>The components of that type on active objects, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in Engine.All())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Destroys a game object with its children, or removes one component.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) Engine.DestroyObject(go);
            else if (obj is Component c)
            {
                // A component is removed at once, whereas Unity delays Destroy until the end of
                // the current frame.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                Engine.DestroyComponent(c);
            }
        }
    }
}
