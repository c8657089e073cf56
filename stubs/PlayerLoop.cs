// Stand-in for Unity's UnityEngine (not Unity itself): the player loop that calls Start,
// FixedUpdate and the coroutines, the levels that the host registers, and Application and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public WWW request;
        }

        private static readonly List<Routine> routines_ = new List<Routine>();
        private static readonly Dictionary<int, Action> levels_ = new Dictionary<int, Action>();
        private static readonly Dictionary<string, int> levelNames_ = new Dictionary<string, int>();
        private static int frame_;

        internal static double time { get { return frame_ * (double)Time.deltaTime; } }

        internal static int loadedLevel { get; private set; }

        /// <summary>The host's part: the builder of a level that LoadLevel calls.</summary>
        public static void RegisterLevel(int index, string name, Action build)
        {
            levels_[index] = build;
            levelNames_[name] = index;
        }

        internal static void LoadLevel(int index)
        {
            Console.WriteLine("LoadLevel " + index);
            foreach (GameObject gameObject in GameObject.scene) gameObject.destroyed = true;
            GameObject.scene.Clear();
            routines_.Clear();
            loadedLevel = index;
            levels_[index]();
        }

        internal static void LoadLevel(string name)
        {
            if (levelNames_.ContainsKey(name)) LoadLevel(levelNames_[name]);
            else Debug.Log("LoadLevel: no level named " + name);
        }

        /// <summary>
        /// One frame: Start once for each active component that has not started, FixedUpdate of the
        /// started active ones, then the coroutines that are due; time advances by one step.
        /// </summary>
        public static void RunFrame()
        {
            frame_++;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    Messages.Call(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Alive(behaviour)) Messages.Call(behaviour, "FixedUpdate", null);
            }
            foreach (Routine routine in routines_.ToArray())
            {
                if (!Alive(routine.owner)) routines_.Remove(routine);
                else if (routine.request != null ? routine.request.isDone : routine.frame < frame_ && routine.until <= time) Step(routine);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines_.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines_.Remove(routine);
                return;
            }
            routine.frame = frame_;
            routine.request = routine.body.Current as WWW;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.until = wait == null ? 0 : time + wait.seconds;
        }

        private static bool Alive(MonoBehaviour behaviour)
        {
            return !behaviour.gameObject.destroyed && behaviour.gameObject.active;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.scene.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour) list.Add((MonoBehaviour)component);
                }
            }
            return list;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>The fixed step of the player loop.</summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Application
    {
        /// <summary>The address of the page that holds a web player; this host has none.</summary>
        public static string srcValue { get { return string.Empty; } }

        public static int loadedLevel { get { return PlayerLoop.loadedLevel; } }

        /// <summary>Empties the scene and builds the level through the builder the host registered.</summary>
        public static void LoadLevel(int index)
        {
            PlayerLoop.LoadLevel(index);
        }

        public static void LoadLevel(string name)
        {
            PlayerLoop.LoadLevel(name);
        }

        /// <summary>Prints the address that a browser would open.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }
}
