// A plain stand-in of the Unity engine's object registry and message sending, written from the plug-in's calls; not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the live game objects and MonoBehaviours. Objects may be made on any thread, so every
    /// change takes Lock; the frame loop works on snapshots and calls scripts outside the lock.
    /// </summary>
    internal static class Registry
    {
        internal static readonly object Lock = new object();

        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();

        private static readonly Dictionary<(Type, string), MethodInfo> s_messages =
            new Dictionary<(Type, string), MethodInfo>();

        internal static void AddGameObject(GameObject gameObject, Transform transform)
        {
            lock (Lock)
            {
                transform.gameObject = gameObject;
                gameObject.m_components.Add(transform);
                s_gameObjects.Add(gameObject);
            }
        }

        internal static void AddComponent(GameObject gameObject, Component component)
        {
            lock (Lock)
            {
                component.gameObject = gameObject;
                gameObject.m_components.Add(component);
                var behaviour = component as MonoBehaviour;
                if (behaviour != null && !gameObject.m_destroyed)
                {
                    s_behaviours.Add(behaviour);
                }
            }
        }

        internal static GameObject[] GameObjects()
        {
            lock (Lock)
            {
                return s_gameObjects.ToArray();
            }
        }

        internal static MonoBehaviour[] Behaviours()
        {
            lock (Lock)
            {
                return s_behaviours.ToArray();
            }
        }

        /// <summary>
        /// The object is unregistered and OnDestroy runs before this returns. Unity's
        /// Object.Destroy instead delays the actual destruction until after the current Update
        /// loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            var notify = new List<MonoBehaviour>();
            lock (Lock)
            {
                if (obj.m_destroyed)
                {
                    return;
                }

                var gameObject = obj as GameObject;
                var component = obj as Component;
                if (gameObject != null)
                {
                    Transform transform = gameObject.transform;
                    if (transform.m_parent != null)
                    {
                        transform.m_parent.m_children.Remove(transform);
                        transform.m_parent = null;
                    }
                    DestroyTree(gameObject, notify);
                }
                else if (component is Transform)
                {
                    Console.Error.WriteLine("UnityEngine stand-in: a Transform cannot be destroyed on its own; destroy its GameObject ("
                                            + component.name + ")");
                    return;
                }
                else if (component != null)
                {
                    component.m_destroyed = true;
                    if (component.gameObject != null)
                    {
                        component.gameObject.m_components.Remove(component);
                    }
                    var behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        s_behaviours.Remove(behaviour);
                        notify.Add(behaviour);
                    }
                }
                else
                {
                    obj.m_destroyed = true;
                }
            }

            // OnDestroy runs outside the lock: it may make or destroy other objects.
            foreach (MonoBehaviour behaviour in notify)
            {
                Send(behaviour, "OnDestroy");
            }
        }

        // Marks the object, its components and its children destroyed; collects the MonoBehaviours
        // that are owed OnDestroy, the object's own before its children's.
        private static void DestroyTree(GameObject gameObject, List<MonoBehaviour> notify)
        {
            gameObject.m_destroyed = true;
            s_gameObjects.Remove(gameObject);
            foreach (Component component in gameObject.m_components)
            {
                component.m_destroyed = true;
                var behaviour = component as MonoBehaviour;
                if (behaviour != null && s_behaviours.Remove(behaviour))
                {
                    notify.Add(behaviour);
                }
            }
            foreach (Transform child in gameObject.transform.m_children.ToArray())
            {
                if (!child.gameObject.m_destroyed)
                {
                    DestroyTree(child.gameObject, notify);
                }
            }
        }

        internal static void DestroyAll()
        {
            foreach (GameObject gameObject in GameObjects())
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Calls the parameterless instance method of that name, whatever its access, looking from
        /// the script's own class up through its base classes. An exception it throws is written to
        /// Console.Error and goes no further.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("UnityEngine stand-in: " + behaviour.GetType().FullName + "." + message
                                        + " threw " + (e.InnerException ?? e));
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            lock (s_messages)
            {
                MethodInfo found;
                if (s_messages.TryGetValue((type, message), out found))
                {
                    return found;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                           | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                }
                s_messages[(type, message)] = found;
                return found;
            }
        }
    }
}
