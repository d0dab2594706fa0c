// Stand-in for the Unity engine's player loop: the scene's objects, the lifecycle calls (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, by name whatever their access),
// coroutines, SendMessage, Instantiate's deep copy, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static long frame;
        internal static bool buildingPrefab;
        // While a scene is built or a copy is made, lifecycle calls wait until it is complete.
        static List<GameObject> deferred;
        static string pendingScene;
        static long pendingFrame;
        internal static string activeScene = "";

        internal static List<GameObject> Objects(Predicate<GameObject> match)
        {
            return objects.FindAll(go => !go.destroyed && match(go));
        }

        internal static void Register(GameObject go)
        {
            if (buildingPrefab)
                return;
            go.inScene = true;
            objects.Add(go);
            if (deferred != null)
                deferred.Add(go);
        }

        static bool Live(GameObject go) { return go.inScene && deferred == null; }

        internal static Component NewComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        internal static void Added(Component c)
        {
            if (Live(c.owner) && c.owner.activeInHierarchy)
                Wake(c);
        }

        // ---- lifecycle ----

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args)
                        found = m;
            methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and goes on with the frame.
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Message(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name, 0);
            if (m == null)
                return;
            object r = Call(c, m);
            // Any message whose method returns an IEnumerator is started as a coroutine in this
            // stub, Awake, OnEnable, Update and LateUpdate included. Unity runs Start that way,
            // but not Awake or Update.
            if (r is IEnumerator && c is MonoBehaviour)
                StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
        }

        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabledValue && !mb.onEnabled && mb.owner.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnabled = true;
                Message(mb, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.onEnabled)
                return;
            mb.onEnabled = false;
            Message(mb, "OnDisable");
        }

        /// <summary>Calls Awake/OnEnable or OnDisable down the tree after an active-state change.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!Live(go) || go.activeInHierarchy == wasActive)
                return;
            if (wasActive)
                Deactivate(go);
            else
                Activate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                if (go.activeInHierarchy)
                    Wake(c);
            foreach (Transform t in go.transform)
                Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Sleep(c);
                StopCoroutines(c as MonoBehaviour);
            }
            foreach (Transform t in go.transform)
                Deactivate(t.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Live(b.owner) || !b.owner.activeInHierarchy)
                return;
            if (b.enabledValue)
                Wake(b);
            else
                Sleep(b);
        }

        static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && !go.destroyed && mb.onEnabled && mb.isActiveAndEnabled)
                        action(mb);
                }
        }

        // ---- the frame ----

        internal static void Step(float dt)
        {
            // A frame in this stub runs only Start, Update, coroutines, LateUpdate, end-of-frame
            // destruction and a pending scene load. Unlike Unity, it calls no FixedUpdate and no
            // OnGUI or rendering callbacks.
            frame++;
            Time.Advance(dt);
            ForEachBehaviour(mb =>
            {
                if (!mb.started)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            });
            ForEachBehaviour(mb => { if (mb.started) Message(mb, "Update"); });
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.resumeFrame <= frame && Time.timeAsDouble >= co.resumeTime)
                    Resume(co);
            coroutines.RemoveAll(co => co.done);
            ForEachBehaviour(mb => { if (mb.started) Message(mb, "LateUpdate"); });
            foreach (Object o in toDestroy.ToArray())
                DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null && frame >= pendingFrame)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            Input.EndFrame();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null)
                return;
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner))
                    co.done = true;
        }

        /// <summary>Runs the routine to its next yield: null waits a frame, WaitForSeconds that much
        /// game time.</summary>
        static void Resume(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            // Only WaitForSeconds is told apart here. Any other yielded value, such as a nested
            // IEnumerator, a Coroutine or WaitForEndOfFrame, just waits one frame, while Unity
            // waits for the nested routine to finish or for the end of the frame.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeFrame = frame + 1;
            co.resumeTime = wait == null ? 0 : Time.timeAsDouble + wait.seconds - 1e-6;
        }

        // ---- messages ----

        /// <summary>Every script of an active object with a method of that name hears it; none
        /// need to (every caller passes DontRequireReceiver).</summary>
        internal static void Send(GameObject go, string name, object value)
        {
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed)
                        continue;
                    MethodInfo m = value != null ? Find(c.GetType(), name, 1) : null;
                    if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                        Call(c, m, value);
                    else if ((m = Find(c.GetType(), name, 0)) != null)
                        Call(c, m);
                }
        }

        // ---- destroying ----

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            Component comp = obj as Component;
            if (comp != null && !(comp is Transform))
            {
                Sleep(comp);
                StopCoroutines(comp as MonoBehaviour);
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken)
                    Message(comp, "OnDestroy");
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
                return;
            }
            GameObject go = comp != null ? comp.gameObject : obj as GameObject;
            if (go == null)
            {
                obj.destroyed = true;
                return;
            }
            if (go.activeInHierarchy && go.inScene)
                Deactivate(go);
            Finish(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        static void Finish(GameObject go)
        {
            foreach (Transform t in go.transform)
                Finish(t.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                StopCoroutines(c as MonoBehaviour);
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                    Message(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- scenes ----

        internal static void LoadScene(string name, bool async)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pendingScene = name;
            pendingFrame = frame + (async ? 1 : 0);
        }

        /// <summary>Replaces the scene: every object not kept goes, then the builder runs, then its
        /// objects get Awake and OnEnable in creation order.</summary>
        internal static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept)
                    DestroyNow(go);
            toDestroy.Clear();
            activeScene = name;
            Time.timeSinceLevelLoad = 0;
            List<GameObject> created = Build(scenes[name]);
            foreach (GameObject go in created)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (go.activeInHierarchy)
                            Wake(c);
        }

        static List<GameObject> Build(Action build)
        {
            List<GameObject> outer = deferred;
            List<GameObject> created = new List<GameObject>();
            deferred = created;
            try
            {
                build();
            }
            finally
            {
                deferred = outer;
                if (outer != null)
                    outer.AddRange(created);
            }
            return created;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            // An original that is neither a GameObject nor a Component comes back as itself,
            // uncopied, in this stub; Unity's Instantiate returns a new copy of such an object,
            // for example a ScriptableObject or a Material.
            if (source == null)
                return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            List<GameObject> created = Build(() =>
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = place ? position : source.transform.position;
                copy.transform.localRotation = place ? rotation : source.transform.rotation;
            });
            if (deferred == null && copy.inScene && copy.activeInHierarchy)
                Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                    map[c] = NewComponent(copy, c.GetType());
            foreach (Transform t in source.transform)
                CopyTree(t.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Copies what Unity serializes: public or [SerializeField] fields of serializable
        /// types; references into the copied tree point at the copies.</summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            IList list = v as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                    copy.Add(CopyValue(e, map));
                return copy;
            }
            object inner = Activator.CreateInstance(v.GetType());
            CopyFields(v, inner, map);
            return inner;
        }

        // ---- reset ----

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            scenes.Clear();
            prefabs.Clear();
            pendingScene = null;
            activeScene = "";
            deferred = null;
            frame = 0;
        }

        internal static GameObject MakePrefab(Func<GameObject> build)
        {
            bool outer = buildingPrefab;
            buildingPrefab = true;
            try
            {
                return build();
            }
            finally
            {
                buildingPrefab = outer;
            }
        }
    }
}
