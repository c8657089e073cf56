// Stand-in for Unity's UnityEngine (not Unity itself): the scene's objects and components,
// and the messages that SendMessage and BroadcastMessage deliver to their scripts.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;

        /// <summary>Takes a GameObject and its children out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            // This stub acts at once and ignores anything but a GameObject, whereas Unity delays
            // destruction to the end of the frame and removes a component that is passed to it.
            GameObject gameObject = obj as GameObject;
            if (gameObject == null) return;
            foreach (Transform child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
            gameObject.destroyed = true;
            GameObject.scene.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded level, in the order they were made.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        private bool active_ = true;
        private Renderer renderer_;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { name = name, gameObject = this };
            scene.Add(this);
        }

        public Transform transform { get; private set; }

        public bool active { get { return active_; } set { active_ = value; } }

        /// <summary>
        /// This stub makes a Renderer on first use; Unity gives null when the object has no
        /// Renderer.
        /// </summary>
        public Renderer renderer { get { return renderer_ ?? (renderer_ = new Renderer()); } }

        /// <summary>Prints what the screen would show when the object's own state changes.</summary>
        public void SetActiveRecursively(bool state)
        {
            if (active_ != state) Console.WriteLine(name + (state ? ": shown" : ": hidden"));
            SetActiveTree(state);
        }

        private void SetActiveTree(bool state)
        {
            active_ = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveTree(state);
        }

        public static GameObject Find(string name)
        {
            return scene.Find(g => g.active_ && g.name == name);
        }

        /// <summary>Creates the component and calls its Awake at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            Messages.Call(component, "Awake", null);
            return component;
        }

        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        /// <summary>Calls the method on the object's own components.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messages.Trace(this, methodName, value);
            // This stub only logs a missing receiver; Unity reports it as an error.
            if (!Messages.Deliver(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>Calls the method on the object and on all its children, active ones only.</summary>
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options are ignored here, so a missing receiver goes unreported, unlike Unity
            // with RequireReceiver.
            Messages.Trace(this, methodName, value);
            Messages.Deliver(this, methodName, value, true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public Renderer renderer { get { return gameObject.renderer; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parent_;

        public Transform parent
        {
            get { return parent_; }
            set
            {
                if (parent_ != null) parent_.children.Remove(this);
                parent_ = value;
                if (value != null) value.children.Add(this);
            }
        }

        /// <summary>A direct child of that name, active or not.</summary>
        public Transform FindChild(string name)
        {
            // Matches only the exact name of a direct child; Unity also accepts a path of names
            // separated by slashes.
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield; the player loop resumes it.</summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            // Returns nothing here, where Unity hands back a Coroutine.
            PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public class Renderer
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class Material
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
    }

    /// <summary>
    /// Finds and calls a script's methods by name, public or not, the way the engine does.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods_ = new Dictionary<(Type, string), MethodInfo[]>();

        internal static void Trace(GameObject target, string methodName, object value)
        {
            if (Environment.GetEnvironmentVariable("TRACE_MESSAGES") == "1")
                Console.WriteLine("message " + target.name + " <- " + methodName + (value == null ? "" : " " + value));
        }

        internal static bool Deliver(GameObject target, string methodName, object value, bool toChildren)
        {
            bool taken = false;
            if (target.active)
            {
                foreach (Component component in target.components.ToArray())
                    taken |= Call(component, methodName, value);
            }
            if (toChildren)
            {
                foreach (Transform child in target.transform.children.ToArray())
                    taken |= Deliver(child.gameObject, methodName, value, true);
            }
            return taken;
        }

        /// <summary>
        /// Calls each method of that name that takes nothing or one parameter that the value fits;
        /// a text value is converted to the parameter's type, as taps arrive as text.
        /// </summary>
        internal static bool Call(Component component, string methodName, object value)
        {
            bool taken = false;
            foreach (MethodInfo method in MethodsNamed(component.GetType(), methodName))
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[parameters.Length];
                if (parameters.Length == 1 && !Fit(parameters[0].ParameterType, value, out args[0])) continue;
                try
                {
                    method.Invoke(component, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                taken = true;
            }
            return taken;
        }

        private static bool Fit(Type type, object value, out object arg)
        {
            arg = value;
            if (value == null) return !type.IsValueType;
            if (type.IsInstanceOfType(value)) return true;
            if (!(value is string) || !type.IsPrimitive) return false;
            try
            {
                arg = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                return false;
            }
        }

        private static MethodInfo[] MethodsNamed(Type type, string methodName)
        {
            MethodInfo[] found;
            if (!methods_.TryGetValue((type, methodName), out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                    }
                }
                found = list.ToArray();
                methods_[(type, methodName)] = found;
            }
            return found;
        }
    }
}
