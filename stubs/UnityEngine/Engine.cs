// Stand-in for the Unity player loop (what the Unity engine does between the scripts): the frame loop a host program calls, messages sent as Unity sends them, coroutines, Instantiate/Destroy, scene loading.
//
// Host API (all static):
//   Engine.StepSeconds           simulated seconds a frame (default 1/30); nothing sleeps.
//   Engine.Step()                one frame: Time advances (time and deltaTime by StepSeconds * Time.timeScale,
//                                realtimeSinceStartup by StepSeconds), then Start (before a behaviour's first Update),
//                                Update of active enabled behaviours (NGUI tweens and PlayMakerFSM are behaviours too),
//                                coroutines, Animation clips (and their events), then Destroy()ed objects go (OnDestroy).
//   Engine.Run(seconds)          steps for that much simulated (unscaled) time.
//   Engine.RunUntil(cond, max)   steps until cond() is true (true) or max simulated seconds passed (false).
//   Engine.BeginBuild()/EndBuild()  while building, no Awake/OnEnable is sent, so serialized fields can be wired first;
//                                EndBuild sends them to everything active (as a loaded scene gets them).
//                                Without it: Awake+OnEnable go out when a component is added to an active object,
//                                or when an object becomes active the first time.
//   Engine.MarkAsPrefab(go)      the object (and its children) becomes an asset: no messages, not in the scene;
//                                Instantiate clones it into the scene (Resources.Register does this for GameObjects).
//   Engine.LoadLevel(level, build)  destroys the scene's objects (not DontDestroyOnLoad ones), runs build inside
//                                BeginBuild/EndBuild, then sends OnLevelWasLoaded(level) to all active behaviours.
//   Engine.Reset()               destroys everything (OnDestroy sent), clears time, registrations, PlayerPrefs cache,
//                                Master Audio and billing state (for tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        private class PendingDestroy
        {
            public Object Target;
            public double Time;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        private static int buildDepth;

        internal static double time;
        internal static double realtime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;

        /// <summary>Simulated seconds a frame.</summary>
        public static float StepSeconds = 1f / 30f;

        /// <summary>Frames stepped since the start (or the last Reset).</summary>
        public static int FrameCount { get; private set; }

        /// <summary>The level given to the last LoadLevel.</summary>
        public static int LoadedLevel { get; private set; }

        public static void Step()
        {
            FrameCount++;
            unscaledDeltaTime = StepSeconds;
            deltaTime = StepSeconds * timeScale;
            realtime += StepSeconds;
            time += deltaTime;

            var behaviours = ActiveBehaviours();
            foreach (var mb in behaviours)
            {
                if (!mb.engineStarted && IsRunning(mb))
                {
                    mb.engineStarted = true;
                    SendStart(mb);
                }
            }
            // Only Update is sent each frame; Unity's FixedUpdate and LateUpdate have no call in
            // this loop.
            foreach (var mb in behaviours)
            {
                if (mb.engineStarted && IsRunning(mb))
                {
                    Invoke(mb, "Update", null);
                }
            }
            RunCoroutines();
            foreach (var go in LiveObjects())
            {
                foreach (var c in go.components.ToArray())
                {
                    var animation = c as Animation;
                    if (animation != null && !animation.isDestroyed && animation.enabled && go.activeInHierarchy)
                    {
                        animation.Tick(deltaTime);
                    }
                }
            }
            RunDestroys();
        }

        public static void Run(float seconds)
        {
            var end = realtime + seconds - 1e-6;
            while (realtime < end)
            {
                Step();
            }
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            var end = realtime + maxSeconds - 1e-6;
            while (!condition())
            {
                if (realtime >= end)
                {
                    return false;
                }
                Step();
            }
            return true;
        }

        public static void BeginBuild()
        {
            buildDepth++;
        }

        public static void EndBuild()
        {
            if (buildDepth > 0)
            {
                buildDepth--;
            }
            if (buildDepth == 0)
            {
                foreach (var go in objects.ToArray())
                {
                    if (!go.isDestroyed && go.transform.parent == null)
                    {
                        Refresh(go);
                    }
                }
            }
        }

        public static void MarkAsPrefab(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            go.transform.root.gameObject.isAsset = true;
            Refresh(go.transform.root.gameObject);
        }

        public static void LoadLevel(int level, Action build)
        {
            foreach (var go in LiveObjects())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            LoadedLevel = level;
            BeginBuild();
            try
            {
                if (build != null)
                {
                    build();
                }
            }
            finally
            {
                EndBuild();
            }
            foreach (var mb in ActiveBehaviours())
            {
                if (mb.engineAwoken && !mb.isDestroyed)
                {
                    Invoke(mb, "OnLevelWasLoaded", level);
                }
            }
        }

        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            buildDepth = 0;
            time = 0;
            realtime = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            FrameCount = 0;
            LoadedLevel = 0;
            Resources.ClearRegistrations();
            AssetBundle.ClearRegistrations();
            PlayerPrefs.DropCache();
            Application.QuitRequested = false;
            QualitySettings.ResetLevel();
            global::MasterAudio.ResetState();
            global::AndroidInAppPurchaseManager.ResetState();
        }

        // ---- objects and messages ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            var live = new List<GameObject>();
            foreach (var go in objects)
            {
                if (!go.isDestroyed && !go.transform.root.gameObject.isAsset)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.isDestroyed)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.isDestroyed && mb.engineAwoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Brings the object's subtree up to date: Awake/OnEnable for what became active, OnDisable for what stopped.</summary>
        internal static void Refresh(GameObject go)
        {
            if (buildDepth > 0 || go == null || go.isDestroyed)
            {
                return;
            }
            var active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (c.isDestroyed)
                {
                    continue;
                }
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (active)
                    {
                        if (!mb.engineAwoken)
                        {
                            mb.engineAwoken = true;
                            Invoke(mb, "Awake", null);
                        }
                        if (mb.isDestroyed || !go.activeInHierarchy)
                        {
                            continue;
                        }
                        if (mb.enabled && !mb.engineEnableSent)
                        {
                            mb.engineEnableSent = true;
                            Invoke(mb, "OnEnable", null);
                        }
                        else if (!mb.enabled)
                        {
                            SendDisable(mb);
                        }
                    }
                    else
                    {
                        SendDisable(mb);
                        StopCoroutines(mb, co => true);
                    }
                }
                var animation = c as Animation;
                if (animation != null)
                {
                    animation.ActiveChanged(active && animation.enabled);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        private static MethodInfo[] FindMethods(Type type, string name)
        {
            var key = type.AssemblyQualifiedName + "|" + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters)
                    {
                        list.Add(m);
                    }
                }
                if (list.Count > 0)
                {
                    break;
                }
            }
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        private static MethodInfo Choose(MethodInfo[] methods, object value, out object[] args)
        {
            args = null;
            MethodInfo noArg = null;
            MethodInfo oneArg = null;
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    noArg = noArg ?? m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    oneArg = oneArg ?? m;
                }
            }
            if (oneArg != null && (value != null || noArg == null))
            {
                args = new[] { value };
                return oneArg;
            }
            return noArg;
        }

        /// <summary>Calls the named method (public or not, base classes included) on the behaviour; false if it has none.</summary>
        internal static bool Invoke(MonoBehaviour target, string methodName, object value)
        {
            object result;
            return Call(target, methodName, value, out result);
        }

        private static bool Call(MonoBehaviour target, string methodName, object value, out object result)
        {
            result = null;
            object[] args;
            var method = Choose(FindMethods(target.GetType(), methodName), value, out args);
            if (method == null)
            {
                return false;
            }
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        private static void SendStart(MonoBehaviour mb)
        {
            object result;
            if (Call(mb, "Start", null, out result) && result is IEnumerator)
            {
                StartCoroutine(mb, (IEnumerator)result);
            }
        }

        private static void SendDisable(MonoBehaviour mb)
        {
            if (mb.engineEnableSent)
            {
                mb.engineEnableSent = false;
                Invoke(mb, "OnDisable", null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner, Routine = routine };
            if (routine == null)
            {
                co.Done = true;
                return co;
            }
            if (owner.isDestroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.Done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.Owner == (object)owner && !co.Done && which(co))
                {
                    co.Done = true;
                    co.Stopped = true;
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                bool more;
                try
                {
                    more = co.Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.Done)
                {
                    return;
                }
                if (!more)
                {
                    Complete(co);
                    return;
                }
                var y = co.Routine.Current;
                co.Waiting = y;
                if (y is IEnumerator)
                {
                    y = StartCoroutine(co.Owner, (IEnumerator)y);
                    co.Waiting = y;
                }
                var child = y as Coroutine;
                if (child != null)
                {
                    if (child.Done)
                    {
                        continue;
                    }
                    child.Waiters.Add(co);
                    return;
                }
                var wait = y as WaitForSeconds;
                if (wait != null)
                {
                    co.ResumeTime = time + wait.Seconds;
                    return;
                }
                // Null and any other yielded object resume in the next frame's coroutine pass, so
                // WaitForEndOfFrame or WaitForFixedUpdate act as a one-frame wait here, where
                // Unity resumes them at the end of the frame or after a physics step.
                co.ResumeFrame = FrameCount + 1;
                return;
            }
        }

        private static void Complete(Coroutine co)
        {
            co.Done = true;
            foreach (var waiter in co.Waiters.ToArray())
            {
                if (!waiter.Done && waiter.Waiting == (object)co)
                {
                    Advance(waiter);
                }
            }
            co.Waiters.Clear();
        }

        private static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.Done)
                {
                    continue;
                }
                if (co.Owner.isDestroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Done = true;
                    co.Stopped = true;
                    continue;
                }
                bool ready;
                if (co.Waiting is Coroutine)
                {
                    ready = ((Coroutine)co.Waiting).Done && !((Coroutine)co.Waiting).Stopped;
                }
                else if (co.Waiting is WaitForSeconds)
                {
                    ready = time >= co.ResumeTime - 1e-7;
                }
                else if (co.Waiting is WWW)
                {
                    ready = ((WWW)co.Waiting).isDone;
                }
                else
                {
                    ready = FrameCount >= co.ResumeFrame;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.Done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            destroys.Add(new PendingDestroy { Target = obj, Time = time + delay });
        }

        private static void RunDestroys()
        {
            foreach (var pending in destroys.ToArray())
            {
                if (pending.Time <= time + 1e-7)
                {
                    destroys.Remove(pending);
                    DestroyNow(pending.Target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                DestroyTree(go);
                go.transform.DetachForDestroy();
                return;
            }
            var component = obj as Component;
            if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (component != null)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
                return;
            }
            obj.isDestroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.isDestroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.isDestroyed)
            {
                return;
            }
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, co => true);
                SendDisable(mb);
                if (mb.engineAwoken)
                {
                    Invoke(mb, "OnDestroy", null);
                }
            }
            var animation = c as Animation;
            if (animation != null)
            {
                animation.Stop();
            }
            c.isDestroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only GameObjects can be cloned: any other Object fails this cast with
            // InvalidCastException, while Unity's Instantiate also accepts a component and returns
            // the copy's matching component.
            var source = (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            BeginBuild();
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map)
                {
                    var from = pair.Key as Component;
                    if (from != null && !(from is Transform))
                    {
                        CopySerialized(from, pair.Value, from.GetType(), typeof(Component), map);
                        ((Component)pair.Value).Cloned();
                    }
                }
                clone.name = source.name + "(Clone)";
            }
            finally
            {
                buildDepth--;
            }
            Refresh(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.layer = source.layer;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.AttachTo(copy);
                var behaviour = c as Behaviour;
                if (behaviour != null && !behaviour.enabled)
                {
                    ((Behaviour)cc).enabled = false;
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static void CopySerialized(object from, object to, Type type, Type stopAt, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Behaviour) || t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f))
                    {
                        continue;
                    }
                    object value;
                    if (TryCopyValue(f.GetValue(from), map, out value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool TryCopyValue(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            // A null field stays null in the copy, including one whose type is a [Serializable]
            // class, which Unity's serializer would fill with a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value.GetType().IsValueType)
            {
                return true;
            }
            var obj = value as Object;
            if (obj != null)
            {
                object mapped;
                if (map.TryGetValue(obj, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            var eventDelegate = value as global::EventDelegate;
            if (eventDelegate != null)
            {
                copy = eventDelegate.CloneFor(map);
                return true;
            }
            var type = value.GetType();
            if (type.IsArray)
            {
                var array = (Array)value;
                var newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    object element;
                    if (TryCopyValue(array.GetValue(i), map, out element))
                    {
                        newArray.SetValue(element, i);
                    }
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)value;
                var newList = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    object element;
                    newList.Add(TryCopyValue(item, map, out element) ? element : null);
                }
                copy = newList;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var newObject = RuntimeHelpers.GetUninitializedObject(type);
                var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    newObject = ctor.Invoke(null);
                }
                CopySerialized(value, newObject, type, typeof(object), map);
                copy = newObject;
                return true;
            }
            return false;
        }
    }
}
