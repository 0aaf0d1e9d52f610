// Stand-in for the Unity engine: game objects, their components and transforms, with no physics or rendering.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        private readonly List<Component> mComponents = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here, unlike Unity, which runs them as a behaviour is
            // added to an active object.
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in mComponents)
            {
                if (component is T)
                {
                    return component as T;
                }
            }
            return null;
        }

        public List<T> GetComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component component in mComponents)
            {
                if (component is T)
                {
                    found.Add(component as T);
                }
            }
            return found;
        }

        // Calls the method of that name on every behaviour of this object that has one.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A name that no behaviour has is silently skipped; Unity's default SendMessage
                // logs an error when no receiver is found.
                if (method != null)
                {
                    object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Animation animation { get { return gameObject.GetComponent<Animation>(); } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    // Position is relative to the parent; the parent's rotation and scale are ignored.
    public class Transform : Component
    {
        private Vector3 mLocalEulerAngles;

        /// <summary>
        /// Setting it keeps localPosition, so the world position moves with the new parent; Unity's
        /// parent setter keeps the world position instead.
        /// </summary>
        public Transform parent { get; set; }
        public Transform root { get { return parent == null ? this : parent.root; } }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalEulerAngles; }
            set { mLocalEulerAngles = wrap(value); }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : wrap(parent.eulerAngles + localEulerAngles); }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            Vector3 angles = eulerAngles * (float)(Math.PI / 180.0);
            float sx = (float)Math.Sin(angles.x), cx = (float)Math.Cos(angles.x);
            float sy = (float)Math.Sin(angles.y), cy = (float)Math.Cos(angles.y);
            float sz = (float)Math.Sin(angles.z), cz = (float)Math.Cos(angles.z);
            // roll round z, then pitch round x, then yaw round y, as Unity applies Euler angles
            Vector3 v = new Vector3(translation.x * cz - translation.y * sz, translation.x * sz + translation.y * cz, translation.z);
            v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
            v = new Vector3(v.x * cy + v.z * sy, v.y, v.z * cy - v.x * sy);
            position = position + v;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // Adds to the local Euler angles, while Unity composes the turn about the object's own
            // axes; the two can differ once more than one axis has been turned.
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        // Turns the object so that its forward (+z) faces the point.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-10f)
            {
                return;
            }
            float pitch = -Mathf.Asin(direction.y / direction.magnitude) * Mathf.Rad2Deg;
            float yaw = (float)Math.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            eulerAngles = new Vector3(pitch, yaw, 0f);
        }

        private static Vector3 wrap(Vector3 angles)
        {
            return new Vector3(wrap(angles.x), wrap(angles.y), wrap(angles.z));
        }

        private static float wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle + 0f; // + 0f turns -0 into 0
        }
    }
}
