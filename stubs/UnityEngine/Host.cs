// Stand-in for the Unity engine's host side (not Unity API): the player loop that the start and the
// tests drive. It loads scenes from the builders the start registers, calls the scripts' messages in
// Unity's order, resumes coroutines, steps physics, and carries out Destroy and LoadScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Time.deltaTime of each frame.</summary>
        public static float FrameTime = 0.02f;
        public static bool Quiet;

        public static bool Loading { get; private set; }
        public static bool Quit { get; internal set; }
        public static List<string> Errors { get; } = new List<string>();
        public static int CurrentScene { get; private set; } = -1;

        internal static int? pendingScene;
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static float fixedAccumulator;
        private static int nextOrder;

        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && !go.isAsset)
                    {
                        yield return go;
                    }
                }
            }
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        public static void Reset()
        {
            Clear();
            scenes.Clear();
            Errors.Clear();
            Time.time = 0f;
            Time.fixedTime = 0f;
            Time.deltaTime = 0f;
            fixedAccumulator = 0f;
            Quit = false;
            pendingScene = null;
            CurrentScene = -1;
        }

        private static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            components.Clear();
            destroyQueue.Clear();
        }

        /// <summary>Every object goes, the scene registered for index is built with every field set, then woken.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = null;
            Clear();
            CurrentScene = index;
            Loading = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                Loading = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Wake(c);
                    }
                }
            }
        }

        public static void MakePrefab(GameObject go)
        {
            go.isAsset = true;
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime * 0.5f;
            while (Time.time < end && !Quit)
            {
                Step();
            }
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            // Every frame lasts exactly FrameTime, so Time.deltaTime and Time.time advance by a
            // constant step, unlike Unity, where they follow the real time each frame took.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (!mb.started && mb.awoken && mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
            fixedAccumulator += FrameTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                foreach (Component c in Live<Component>())
                {
                    Guard(() => c.EngineFixedUpdate(Time.fixedDeltaTime));
                }
                Guard(() => Physics.Step(Time.fixedDeltaTime));
                Time.deltaTime = FrameTime;
            }
            Each("Update");
            ResumeWaiting(w => w == null || (w is WaitForSeconds) || (w is Coroutine));
            foreach (Component c in Live<Component>())
            {
                Guard(() => c.EngineUpdate(FrameTime));
            }
            Each("LateUpdate");
            Graphics.NewFrame();
            // OnGUI runs once per frame with a single Repaint event, while Unity calls it at least
            // for Layout and Repaint and again for each input event.
            Event.current = new Event { type = EventType.Repaint };
            Each("OnGUI");
            ResumeWaiting(w => w is WaitForEndOfFrame);
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].Value <= Time.time + 1e-5f)
                {
                    Object obj = destroyQueue[i].Key;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }
            if (pendingScene.HasValue)
            {
                LoadScene(pendingScene.Value);
            }
        }

        /// <summary>Components of active objects that run (enabled, for a Behaviour), in creation order.</summary>
        private static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components.ToArray())
            {
                if (c is T t && !c.destroyed && c.Running && c.gameObject.activeInHierarchy)
                {
                    list.Add(t);
                }
            }
            return list;
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, message, null, false);
                }
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>An exception thrown by a script: listed in Errors and, unless Quiet, printed.</summary>
        public static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            if (!Quiet)
            {
                Console.Error.WriteLine(e);
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message on a script, as Unity does: private ones too, an IEnumerator result started as a coroutine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                if (m.Invoke(mb, args) is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        internal static void Register(GameObject go)
        {
            go.order = nextOrder++;
            objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            components.Add(c);
            c.EngineInit();
            if (!Loading && c.gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        private static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
                if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "OnEnable", null, false);
                }
            }
        }

        /// <summary>go's activeInHierarchy turned to active: Awake/OnEnable, or OnDisable and its coroutines end.</summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (Loading)
            {
                return;
            }
            if (!active)
            {
                Physics.Deactivated(go);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb))
                {
                    continue;
                }
                if (active)
                {
                    if (!mb.awoken)
                    {
                        Wake(mb);
                    }
                    else if (mb.enabledValue)
                    {
                        Call(mb, "OnEnable", null, false);
                    }
                }
                else
                {
                    if (mb.enabledValue && mb.awoken)
                    {
                        Call(mb, "OnDisable", null, false);
                    }
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static void Resume(Coroutine co)
        {
            try
            {
                if (co.done || co.owner.destroyed)
                {
                    co.done = true;
                    return;
                }
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    co.owner.coroutines.Remove(co);
                    return;
                }
                co.waiting = co.routine.Current;
                if (co.waiting is WaitForSeconds wait)
                {
                    co.resumeAt = Time.time + wait.seconds;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                co.owner.coroutines.Remove(co);
                Report(e);
            }
        }

        private static void ResumeWaiting(Func<object, bool> kind)
        {
            // A disabled script's coroutines still run in Unity; only its object's deactivation ends them.
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.coroutines.Count == 0 || mb.destroyed || !mb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.done || !kind(co.waiting))
                    {
                        continue;
                    }
                    if (co.waiting is WaitForSeconds && co.resumeAt > Time.time + 1e-5f)
                    {
                        continue;
                    }
                    if (co.waiting is Coroutine inner && !inner.done)
                    {
                        continue;
                    }
                    Resume(co);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                if (go.activeInHierarchy && !Loading)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb && mb.enabledValue && mb.awoken)
                        {
                            Call(mb, "OnDisable", null, false);
                        }
                    }
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                    }
                    c.destroyed = true;
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                go.destroyed = true;
                objects.Remove(go);
                components.RemoveAll(x => x.gameObject == go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabledValue && mb.awoken && mb.gameObject.activeInHierarchy)
                    {
                        Call(mb, "OnDisable", null, false);
                    }
                    mb.StopAllCoroutines();
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                components.Remove(c);
            }
        }

        /// <summary>Instantiate: a live copy of source and its children, references inside the copy pointed at the copy.</summary>
        internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = Loading;
            Loading = true;
            GameObject copy = CopyTree(source, null, map);
            Loading = wasLoading;
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in new List<Object>(map.Values))
            {
                if (o is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            if (!Loading && copy.activeInHierarchy)
            {
                foreach (Component c in copy.GetComponentsInChildren<Component>())
                {
                    Wake(c);
                }
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)go.transform).anchoredPosition = rect.anchoredPosition;
                ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and leaves the copy sharing any plain object or non-Object list with the source;
                // Unity's Instantiate copies only serialized data, so those fields would be
                // independent or at their initial values.
                Component clone = (Component)c.CloneRaw();
                clone.gameObject = go;
                if (clone is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    mb.coroutines = new List<Coroutine>();
                }
                go.components.Add(clone);
                components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only the component's own fields, and arrays and generic lists of Objects, are
            // redirected to the copy; a reference held inside a nested serializable object still
            // points at the source, whereas Unity remaps those as well.
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == nameof(Component.gameObjectValue))
                    {
                        continue;
                    }
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array fresh = (Array)array.Clone();
                        for (int i = 0; i < fresh.Length; i++)
                        {
                            if (fresh.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                            {
                                fresh.SetValue(m, i);
                            }
                        }
                        f.SetValue(c, fresh);
                    }
                    else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
                    {
                        IList fresh = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                        {
                            fresh.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        }
                        f.SetValue(c, fresh);
                    }
                }
            }
        }
    }
}
