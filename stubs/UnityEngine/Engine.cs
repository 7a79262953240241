// Stand-in for the Unity engine's player loop: not Unity, a plain runtime written for this game. It sends the
// scripts' messages, runs coroutines, Invoke and animators on game time, loads scenes from builders that the
// start (host/) registers, and turns pointer and key input into UI events with a raycast over the UI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so Time.deltaTime is always 1/32 s (0.03125) and
        /// Time.time after frame 64 is exactly 2. In Unity, deltaTime follows real frame time.
        /// </summary>
        public const float FrameTime = 1f / 32;
        const int DontDestroy = -1, Asset = -2;

        // Set by the start before the first scene loads.
        public static string PersistentDataPath = "save";
        public static string ResourcesPath = "Resources";
        public static string Version = "1.0";
        public static bool Offline;

        // What the player would see or hear outside the game's own screen (URLs, ads, purchases), and the
        // errors and exceptions the scripts logged; the start prints and clears both.
        public static List<string> Notes = new List<string>();
        public static List<string> Errors = new List<string>();
        public static bool HasQuit;

        static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static List<GameObject> objects = new List<GameObject>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Object> destroyQueue = new List<Object>();
        static List<(long frame, Action action)> later = new List<(long, Action)>();
        static List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building, quitRequested;
        static int sceneSlot, slotCounter;
        internal static long frame;
        internal static int phase;
        internal static Scene activeScene = new Scene(-1, "");

        // Pointer and key input: what the start asks for is applied at the start of the next frame.
        static bool nextDown, nextUp, pointerHeld;
        static Vector3 nextPointer, pointer;
        static List<KeyCode> nextKeys = new List<KeyCode>();
        static GameObject pressTarget, clickTarget, dragTarget;
        static bool moved;
        static Vector2 lastScreen;

        public static void AddScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        // Puts every static field of the game back as it was when the process started, as a new process would
        // have it: the scripts keep their state in statics. Objects made by an initialiser are made again.
        public static void ResetStatics()
        {
            var fields = typeof(Engine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && f.Name != nameof(initialStatics)).ToList();
            if (initialStatics == null)
            {
                foreach (var f in fields) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
                initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
            }
            foreach (var f in fields)
            {
                var value = initialStatics[f];
                bool remake = value != null && !(value is string || value is Delegate || value is Type || value.GetType().IsValueType)
                    && value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
                f.SetValue(null, remake ? Activator.CreateInstance(value.GetType(), true) : value);
            }
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        }

        static Dictionary<FieldInfo, object> initialStatics;

        #region Objects
        internal static void Register(GameObject go)
        {
            go.scene = sceneSlot;
            objects.Add(go);
        }

        static bool IsAsset(GameObject go) => SceneOf(go) == Asset;
        static int SceneOf(GameObject go) => go.transform.root.go.scene;
        internal static IEnumerable<GameObject> Hierarchy(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Hierarchy(c.go)));

        // Takes a built object out of the scene: it becomes a prefab that Instantiate copies.
        public static GameObject MakePrefab(GameObject root)
        {
            root.transform.SetParent(null, false);
            root.scene = Asset;
            foreach (var go in Hierarchy(root))
            {
                objects.Remove(go);
                foreach (var b in go.components.OfType<Behaviour>()) behaviours.Remove(b);
            }
            return root;
        }

        internal static T AddComponent<T>(GameObject go) where T : Component, new()
        {
            var c = new T { go = go };
            go.components.Add(c);
            if (c is Behaviour b && !IsAsset(go))
            {
                behaviours.Add(b);
                if (!building && go.activeInHierarchy) Wake(b);
            }
            return c;
        }

        internal static void KeepAcrossLoads(Object target)
        {
            var go = target as GameObject ?? ((Component)target).go;
            go.transform.root.go.scene = DontDestroy;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.selfActive == value) return;
            bool was = go.activeInHierarchy;
            go.selfActive = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (building || IsAsset(go)) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Wake(b);
            foreach (var child in go.transform.children.ToList())
                if (child.go.selfActive && !child.go.destroyed) Activate(child.go);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledFlag && !b.enableSent && b.go.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (b is MonoBehaviour m) StopCoroutines(m);
                if (b.enableSent)
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.go.selfActive) Deactivate(child.go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (building || b.go == null || IsAsset(b.go)) return;
            if (value) Wake(b);
            else if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (var g in Hierarchy(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b is MonoBehaviour m) { StopCoroutines(m); CancelInvoke(m); }
                if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).go;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            var copy = Clone(source, map, created);
            copy.transform.SetParent(parent, false);
            foreach (var component in map.Values.OfType<Component>()) Remap(component, map);
            if (!building)
                foreach (var go in created)
                    if (go.activeInHierarchy)
                        foreach (var b in go.components.OfType<Behaviour>().ToList()) Wake(b);
            return (T)map[original];
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var copy = new GameObject(source.name) { tag = source.tag, selfActive = source.selfActive };
            created.Add(copy);
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields, so non-serialized fields of a
                // Unity copy start from their initialisers.
                var clone = (Component)memberwiseClone.Invoke(c, null);
                clone.go = copy;
                clone.destroyed = false;
                if (clone is Behaviour b)
                {
                    b.awoken = b.started = b.enableSent = false;
                    behaviours.Add(b);
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in from.children.ToList())
                Clone(child.go, map, created).transform.SetParent(to, false);
            return copy;
        }

        // Points a copy's references into the copied hierarchy; lists are copied and events start empty, as in Unity.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (value is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    else if (value is IList list && f.FieldType.IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var m) ? m : item);
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal static IEnumerable<T> FindObjectsOfType<T>() where T : Object =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed);

        internal static GameObject Find(string name)
        {
            if (name.Contains("/")) return FindPath(name);
            return objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }

        // Object names joined by '/', from a root object of a loaded scene; active objects only.
        public static GameObject FindPath(string path)
        {
            var parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (var root in Roots().Where(r => r.name == parts[0] && r.activeInHierarchy))
            {
                var found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null && found.go.activeInHierarchy) return found.go;
            }
            return null;
        }

        public static List<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parentTransform is null).ToList();

        public static string PathOf(GameObject go) =>
            go.transform.parentTransform is null ? go.name : PathOf(go.transform.parentTransform.go) + "/" + go.name;
        #endregion

        #region Messages
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = found;
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) return;
            object result = Guard(() => m.Invoke(b, args));
            if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        internal static object Call(object target, string method)
        {
            var m = FindMethod(target.GetType(), method, 0);
            if (m == null)
            {
                Debug.LogError("Trying to call the method " + method + ", which does not exist on " + target.GetType().Name);
                return null;
            }
            return m.Invoke(target, null);
        }

        // Runs script code as Unity does: an exception is logged and the rest of the frame goes on.
        public static object Guard(Func<object> action)
        {
            try { return action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
                return null;
            }
        }

        public static void Guard(Action action) => Guard(() => { action(); return null; });
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = top.Current;
                c.waitFrame = frame;
                c.waitPhase = phase;
                if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool CanResume(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame && (frame > c.waitFrame || c.waitPhase < Phase.EndOfFrame);
            if (endOfFrame || frame <= c.waitFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && CanResume(c, endOfFrame)) Advance(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner).ToList()) Finish(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));
        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);

        static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Guard(() => Call(call.owner, call.method));
            }
        }

        // Runs an action at the start of a later frame; the ad and device stand-ins answer this way.
        public static void Later(Action action, int frames = 1) => later.Add((frame + frames, action));
        #endregion

        #region Scenes
        internal static void LoadScene(int buildIndex) => sceneLoads.Add(new AsyncOperation { buildIndex = buildIndex, sync = true });

        internal static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            var op = new AsyncOperation { buildIndex = buildIndex };
            sceneLoads.Add(op);
            return op;
        }

        // Loads a scene at once, as the first scene is loaded when the game starts.
        public static void LoadNow(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out var entry))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded");
                return;
            }
            foreach (var root in Roots().Where(r => r.scene != DontDestroy).ToList()) DestroyNow(root);
            sceneSlot = ++slotCounter;
            activeScene = new Scene(buildIndex, entry.name);
            int first = objects.Count;
            building = true;
            try { entry.build(); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var b in go.components.OfType<Behaviour>().ToList()) Wake(b);
            Guard(() => SceneManager.RaiseSceneLoaded(activeScene));
        }

        static void ProcessSceneLoads()
        {
            foreach (var op in sceneLoads.ToList())
            {
                if (!op.sync && op.progress < 0.9f) { op.progress = 0.9f; continue; }
                if (!op.sync && !op.allowSceneActivation) continue;
                sceneLoads.Remove(op);
                LoadNow(op.buildIndex);
                op.progress = 1;
                op.done = true;
                break;
            }
        }
        #endregion

        #region Frames
        internal static class Phase
        {
            public const int Start = 1, Input = 2, Update = 3, Coroutines = 4, Animation = 5, LateUpdate = 6, GUI = 7, EndOfFrame = 8, Cleanup = 9;
        }

        static bool Running(Behaviour b) => b.started && b.enableSent && !b.destroyed;

        public static void Step()
        {
            if (HasQuit) return;
            frame++;
            Time.deltaTime = FrameTime;
            Time.time = frame * FrameTime;
            Time.frameCount = (int)frame;
            BeginInput();
            foreach (var item in later.Where(l => l.frame <= frame).ToList())
            {
                later.Remove(item);
                Guard(item.action);
            }
            phase = Phase.Start;
            foreach (var b in behaviours.ToList())
                if (!b.started && b.enableSent && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            phase = Phase.Input;
            DispatchInput();
            phase = Phase.Update;
            foreach (var b in behaviours.ToList()) if (Running(b)) Send(b, "Update");
            phase = Phase.Coroutines;
            RunInvokes();
            ResumeCoroutines(false);
            phase = Phase.Animation;
            foreach (var a in behaviours.OfType<Animator>().ToList()) if (a.enableSent && !a.destroyed) Guard(() => a.Tick(FrameTime));
            phase = Phase.LateUpdate;
            foreach (var b in behaviours.ToList()) if (Running(b)) Send(b, "LateUpdate");
            phase = Phase.GUI;
            foreach (var b in behaviours.ToList()) if (Running(b)) Send(b, "OnGUI");
            phase = Phase.EndOfFrame;
            ResumeCoroutines(true);
            phase = Phase.Cleanup;
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            ProcessSceneLoads();
            if (quitRequested) Quit();
            phase = 0;
        }

        internal static void RequestQuit() => quitRequested = true;

        // The application quits: every script gets OnApplicationQuit, and frames stop.
        public static void Quit()
        {
            if (HasQuit) return;
            // Only OnApplicationQuit is sent, and objects stay as they are. Unity goes on to send
            // OnDisable and OnDestroy to the scripts as it shuts down.
            foreach (var b in behaviours.ToList()) if (b.enableSent && !b.destroyed) Send(b, "OnApplicationQuit");
            HasQuit = true;
            Notes.Add("the application quit");
        }
        #endregion

        #region Input
        public static void PointerDown(Vector3 worldPoint)
        {
            nextDown = true;
            nextPointer = worldPoint;
        }

        public static void PointerMove(Vector3 worldPoint) => nextPointer = worldPoint;
        public static void PointerUp() => nextUp = true;
        public static void KeyDown(KeyCode key) => nextKeys.Add(key);

        static void BeginInput()
        {
            moved = nextPointer != pointer;
            pointer = nextPointer;
            Input.down = nextDown;
            Input.up = nextUp && pointerHeld;
            if (nextDown) pointerHeld = true;
            if (Input.up) pointerHeld = false;
            Input.held = pointerHeld;
            nextDown = nextUp = false;
            Input.keys = nextKeys.ToList();
            nextKeys.Clear();
            var camera = Camera.main;
            Input.mousePosition = camera == null ? pointer : camera.WorldToScreenPoint(pointer);
        }

        // The UI raycast: the topmost active graphic under the point that takes raycasts, on a canvas whose
        // GraphicRaycaster is enabled. Draw order is hierarchy order: a later sibling is drawn on top.
        public static GameObject Raycast(Vector3 worldPoint)
        {
            GameObject hit = null;
            // Roots come in creation order, and the last hit wins. A canvas's sortingOrder and
            // camera depth play no part here, unlike Unity's GraphicRaycaster, which sorts hits by
            // them.
            foreach (var root in Roots())
                foreach (var go in Hierarchy(root))
                {
                    if (!go.activeInHierarchy) continue;
                    var graphic = go.GetComponent<UI.Graphic>();
                    if (graphic == null || !graphic.enabled || !graphic.raycastTarget) continue;
                    if (!((RectTransform)go.transform).Contains(worldPoint) || Clipped(go, worldPoint)) continue;
                    var raycaster = go.InParents<UI.GraphicRaycaster>();
                    if (raycaster != null && !raycaster.enabled) continue;
                    hit = go;
                }
            return hit;
        }

        static bool Clipped(GameObject go, Vector3 worldPoint)
        {
            for (var t = go.transform.parentTransform; t != null; t = t.parentTransform)
            {
                var mask = t.go.GetComponent<UI.RectMask2D>();
                if (mask != null && mask.enabled && !((RectTransform)t).Contains(worldPoint)) return true;
            }
            return false;
        }

        static T InParents<T>(this GameObject go) where T : Component
        {
            for (var t = go.transform; t != null; t = t.parentTransform)
            {
                var found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Handler<T>(GameObject hit)
        {
            for (var t = hit?.transform; t != null; t = t.parentTransform)
                if (t.go.components.Any(c => c is T && c is Behaviour b && b.isActiveAndEnabled)) return t.go;
            return null;
        }

        static void Execute<T>(GameObject target, Action<T> call)
        {
            if (target == null || target.destroyed) return;
            foreach (var c in target.components.OfType<T>().ToList())
                if (c is Behaviour b && b.isActiveAndEnabled) Guard(() => call(c));
        }

        // The object that the last press went to, or null when no UI took it.
        public static GameObject LastPressed { get; private set; }

        static void DispatchInput()
        {
            var data = new PointerEventData { position = Input.mousePosition, delta = (Vector2)Input.mousePosition - lastScreen };
            lastScreen = Input.mousePosition;
            if (Input.down)
            {
                var hit = Raycast(pointer);
                LastPressed = hit;
                pressTarget = Handler<IPointerDownHandler>(hit);
                clickTarget = Handler<IPointerClickHandler>(hit);
                dragTarget = Handler<IDragHandler>(hit);
                Execute<IPointerDownHandler>(pressTarget, h => h.OnPointerDown(data));
            }
            else if (pointerHeld && moved)
            {
                // Any pointer movement while held cancels the click and sends OnDrag straight
                // away. Unity waits for the EventSystem drag threshold before cancelling, and
                // sends OnBeginDrag first and OnEndDrag on release; this stub never sends either.
                clickTarget = null;
                Execute<IDragHandler>(dragTarget, h => h.OnDrag(data));
            }
            if (Input.up)
            {
                Execute<IPointerUpHandler>(pressTarget, h => h.OnPointerUp(data));
                if (clickTarget != null && Handler<IPointerClickHandler>(Raycast(pointer)) == clickTarget)
                    Execute<IPointerClickHandler>(clickTarget, h => h.OnPointerClick(data));
                pressTarget = clickTarget = dragTarget = null;
            }
        }
        #endregion
    }
}
