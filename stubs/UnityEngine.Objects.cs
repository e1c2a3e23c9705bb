// Stand-in for the engine's scene objects (not the engine): GameObject, components, Transform and a
// plain Rigidbody, with the members the scripts call. The scene is the list Frames keeps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene; a missing object tests false.
    /// </summary>
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null);
        }
    }

    /// <summary>
    /// A named scene object holding components; it always has a Transform.
    /// </summary>
    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Frames.Add(this);
        }

        public Transform transform { get; private set; }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            Screen.Constructing = true;
            T component;
            try
            {
                component = new T();
            }
            finally
            {
                Screen.Constructing = false;
            }
            component.gameObject = this;
            components.Add(component);
            Frames.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        /// <summary>
        /// The first object in the scene with this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Frames.Objects.Find(o => o.name == name);
        }
    }

    /// <summary>
    /// A part attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// A component that can be switched off; Frames calls only enabled ones.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of the scripts; Frames calls their Start, FixedUpdate, Update, LateUpdate, OnGUI and
    /// OnDestroy by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Writes to the engine's log, here the standard error stream.
        /// </summary>
        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Position and rotation, relative to the parent if there is one (no scale).
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        private Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            return rotation * local + position;
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            return Quaternion.Inverse(rotation) * (world - position);
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// A plain rigid body: each fixed step it integrates the forces and torques added since the last
    /// one, with drag and angularDrag as damping. No gravity and no collisions.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        /// <summary>
        /// Moments of inertia about the body's own x, y and z axes.
        /// </summary>
        public Vector3 inertiaTensor = new Vector3(1, 1, 1);
        private Vector3 force;
        private Vector3 torque;

        public void AddRelativeForce(float x, float y, float z)
        {
            force += transform.rotation * new Vector3(x, y, z);
        }

        public void AddRelativeTorque(float x, float y, float z)
        {
            torque += transform.rotation * new Vector3(x, y, z);
        }

        public void AddForceAtPosition(Vector3 f, Vector3 at)
        {
            force += f;
            torque += Vector3.Cross(at - transform.position, f);
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = (velocity + force * (dt / mass)) * Mathf.Clamp01(1 - drag * dt);
                Quaternion turn = transform.rotation;
                Vector3 local = Quaternion.Inverse(turn) * torque;
                Vector3 accel = turn * new Vector3(local.x / inertiaTensor.x, local.y / inertiaTensor.y, local.z / inertiaTensor.z);
                angularVelocity = (angularVelocity + accel * dt) * Mathf.Clamp01(1 - angularDrag * dt);
                transform.position += velocity * dt;
                float radians = angularVelocity.magnitude * dt;
                if (radians > 0)
                {
                    transform.rotation = Quaternion.AngleAxis(radians * 57.29578f, angularVelocity) * turn;
                }
            }
            force = Vector3.zero;
            torque = Vector3.zero;
        }
    }

    /// <summary>
    /// The camera component; rendering is not part of the stand-in.
    /// </summary>
    public class Camera : Behaviour
    {
    }

    /// <summary>
    /// A GUI look; the stand-in draws nothing, so it holds nothing.
    /// </summary>
    public class GUISkin : Object
    {
    }

    /// <summary>
    /// A text resource.
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
