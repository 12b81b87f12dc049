// A plain stand-in for the Unity player loop, written for this project: it is not Unity. Host is the host's side:
// scenes (SceneManager), the lifecycle messages, frames, coroutines and the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static double time;

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        // Takes a built object out of the scene: a prefab, which gets no messages.
        public static void Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
        }

        // The active objects of the scene, parents before their children.
        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(Tree).Where(gameObject => gameObject.activeInHierarchy);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                time += Time.deltaTime;
                // FixedUpdate goes out exactly once a frame here, where Unity runs it on its own
                // fixed step, zero or more times a frame.
                Broadcast("Start");
                Broadcast("FixedUpdate");
                Broadcast("Update");
                foreach (var routine in coroutines.ToList().Where(routine => time + 1e-6 >= routine.resumeAt))
                {
                    if (!InScene(routine.owner.gameObject) || !Step(routine))
                    {
                        coroutines.Remove(routine);
                    }
                }
            }
        }

        public static bool Click(GameObject target)
        {
            if (!Send(target, "OnMouseDown"))
            {
                return false;
            }
            Send(target, "OnMouseUp");
            Send(target, "OnMouseUpAsButton");
            return true;
        }

        public static bool Drag(GameObject target, float x, float y)
        {
            if (!Send(target, "OnMouseDown"))
            {
                return false;
            }
            // One OnMouseDrag is sent at the end point, unlike Unity, which sends it each frame
            // while the button is held.
            Input.mousePosition = new Vector3(x, y, 0);
            Send(target, "OnMouseDrag");
            Send(target, "OnMouseUp");
            return true;
        }

        public static bool Hover(GameObject target)
        {
            return Send(target, "OnMouseEnter");
        }

        public static bool Leave(GameObject target)
        {
            return Send(target, "OnMouseExit");
        }

        internal static void LoadScene(int index)
        {
            foreach (var root in roots.ToList())
            {
                Destroy(root);
            }
            coroutines.Clear();
            building = true;
            // The scene is built and woken at once, inside the call, unlike Unity's LoadScene,
            // which finishes on the next frame.
            scenes[index]();
            building = false;
            foreach (var root in roots.ToList())
            {
                Awake(root);
            }
        }

        internal static void Awake(GameObject gameObject)
        {
            if (building || !gameObject.activeInHierarchy || !InScene(gameObject))
            {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(behaviour => !behaviour.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (var child in gameObject.transform.children.ToList())
            {
                Awake(child.gameObject);
            }
        }

        /// <summary>
        /// Destruction happens at once here, where Unity waits until the end of the frame.
        /// </summary>
        internal static void Destroy(GameObject gameObject)
        {
            Detach(gameObject);
            foreach (var destroyed in Tree(gameObject).ToList())
            {
                foreach (var behaviour in destroyed.components.OfType<MonoBehaviour>().Where(behaviour => behaviour.awoken))
                {
                    Call(behaviour, "OnDestroy");
                }
            }
        }

        internal static void Detach(GameObject gameObject)
        {
            roots.Remove(gameObject);
            gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
            gameObject.transform.parentTransform = null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            if (Step(coroutine))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        static bool Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                return false;
            }
            // Any yield other than WaitForSeconds resumes on the next frame, so yielding a
            // Coroutine does not wait for it, unlike Unity.
            coroutine.resumeAt = time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        static IEnumerable<GameObject> Tree(GameObject gameObject)
        {
            return gameObject.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(gameObject);
        }

        static bool InScene(GameObject gameObject)
        {
            var top = gameObject.transform;
            while (top.parent != null)
            {
                top = top.parent;
            }
            return roots.Contains(top.gameObject);
        }

        // Start goes once to each behaviour that has not started; the other frame messages go to those that have.
        static void Broadcast(string message)
        {
            var behaviours = Objects().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(behaviour => behaviour.enabled && behaviour.awoken))
            {
                if (behaviour.gameObject.activeInHierarchy && InScene(behaviour.gameObject) && behaviour.started == (message != "Start"))
                {
                    behaviour.started = true;
                    Call(behaviour, message);
                }
            }
        }

        // Mouse messages reach an active object of the scene with an enabled Collider2D, and no other.
        static bool Send(GameObject target, string message)
        {
            if (!target.activeInHierarchy || !InScene(target) || !target.components.OfType<Collider2D>().Any(collider => collider.enabled))
            {
                return false;
            }
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().Where(behaviour => behaviour.enabled).ToList())
            {
                Call(behaviour, message);
            }
            return true;
        }

        // Messages are methods found by name, private ones too, as Unity finds them.
        static void Call(MonoBehaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
                {
                    method = declaring.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(type, message)] = method;
            }
            // An exception thrown in a message reaches the caller, unlike Unity, which logs it and
            // goes on.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
