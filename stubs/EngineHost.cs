// Stand-in for the game engine's player loop (UnityEngine): lifecycle calls by name, frames,
// coroutines, Instantiate's cloning, destroys and scene loads, plus the host calls that start/
// and the tests use to drive it (EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>The host calls: what the editor and player do around the scripts.</summary>
    public static class EngineHost
    {
        internal static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static event Action<string> LogWritten;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action setup) => _scenes[name] = setup;
        /// <summary>Registers what Resources.Load answers; a game object becomes an asset, outside the scene.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            _resources[path] = asset;
            if (asset is GameObject go) Engine.Detach(go);
        }

        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs._values;
        public static Component[] Components(GameObject go) => go._components.ToArray();

        /// <summary>The active objects of that name, in the order they were made.</summary>
        public static GameObject[] FindAll(string name) => Engine._objects.FindAll(go => go.name == name && go.activeInHierarchy).ToArray();

        /// <summary>Any object of the scene by name, active or not.</summary>
        public static GameObject FindAny(string name) => Engine._objects.Find(go => go.name == name);
        public static void LoadScene(string name) => Engine.LoadSceneNow(name);
        public static void SendKey(KeyCode key) => Input._pending.Add(key);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>Delivers a contact: each side gets OnTriggerEnter and OnCollisionEnter where it has them.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            // Both messages go to every behaviour that has them, whatever the trigger flags or
            // rigidbodies. An object with no Collider still receives them, with a null collider
            // passed to OnTriggerEnter. Unity is different: a contact needs colliders on both
            // sides, and it gives trigger messages or collision messages, never both.
            if (!a.activeInHierarchy || !b.activeInHierarchy || (ca != null && !ca.enabled) || (cb != null && !cb.enabled)) return;
            Contact(a, cb, b);
            Contact(b, ca, a);
        }

        static void Contact(GameObject receiver, Collider other, GameObject otherGo)
        {
            Collision collision = new Collision { gameObject = otherGo };
            foreach (Component c in receiver._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !receiver.activeInHierarchy) continue;
                MethodInfo trigger = Engine.FindMethod(mb.GetType(), "OnTriggerEnter", 1);
                if (trigger != null) Engine.Invoke(mb, trigger, new object[] { other });
                MethodInfo hit = Engine.FindMethod(mb.GetType(), "OnCollisionEnter", 1);
                if (hit != null) Engine.Invoke(mb, hit, new object[] { collision });
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in Engine._objects.ToArray()) Engine.DestroyNow(go);
            Engine._objects.Clear();
            Engine._coroutines.Clear();
            Engine._destroys.Clear();
            Engine._pendingScene = null;
            Engine._activeScene = string.Empty;
            _scenes.Clear();
            _resources.Clear();
            PlayerPrefs._values.Clear();
            Time.timeScale = 1f;
            Time._time = 0;
            Time.frameCount = 0;
            Input._pending.Clear();
            Input._up.Clear();
            Logs.Clear();
            Errors.Clear();
            QuitRequested = false;
            AudioListener._volume = 1f;
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.ResetForHost();
            Random._rng = new System.Random(1);
        }

        internal static void Write(string kind, object message)
        {
            string line = kind + message;
            Logs.Add(line);
            if (kind == "[Error] ") Errors.Add(line);
            LogWritten?.Invoke(line);
        }

        /// <summary>Reads the prefs from a file of "key TAB type TAB value" lines (i, f or s).</summary>
        public static void LoadPrefs(string path)
        {
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[0]), value = Unescape(p[2]);
                if (p[1] == "i") PlayerPrefs.SetInt(key, int.Parse(value));
                else if (p[1] == "f") PlayerPrefs.SetFloat(key, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                else PlayerPrefs.SetString(key, value);
            }
        }

        public static void SavePrefs(string path)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in PlayerPrefs._values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        internal static string _pendingScene;
        internal static string _activeScene = string.Empty;
        static bool _loading;
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        // ---- method lookup and calls ----

        /// <summary>The most derived method of that name with that many parameters (-1: any), any access level.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (_methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters)) { found = m; break; }
            _methods[(type, name, parameters)] = found;
            return found;
        }

        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            // Script exceptions caught here are reported through Debug.LogError with the type,
            // message and first stack line only, so they also land in Errors. Unity logs them as
            // exceptions with the full stack trace.
            string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c._destroyed) continue;
                    MethodInfo m = FindMethod(mb.GetType(), name, -1);
                    if (m == null) continue;
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { Invoke(mb, m, null); continue; }
                    string fail = "Failed to call function " + name + " of class " + mb.GetType().Name + "\n";
                    if (ps.Length > 1 || !hasValue)
                        Debug.LogError(fail + "Calling function " + name + " with no parameters but the function requires " + ps.Length + ".");
                    else if (value == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(value))
                        Debug.LogError(fail + "Calling function " + name + " with parameter of type " + (value?.GetType().Name ?? "null") + " but the function requires " + ps[0].ParameterType.Name + ".");
                    else Invoke(mb, m, new[] { value });
                }
            }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- lifecycle ----

        internal static Component AddRaw(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = go;
            go._components.Add(c);
            return c;
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform._children.ToArray())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        /// <summary>Awake (first time) and OnEnable for each behaviour of the active part of the tree.</summary>
        internal static void Activate(GameObject root)
        {
            if (_loading) return;
            foreach (GameObject go in Tree(root))
                foreach (Component c in go._components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb._destroyed || !go.activeInHierarchy) continue;
                    if (!mb._awoken) { mb._awoken = true; Call(mb, "Awake"); }
                    if (mb._enabled && !mb._live && go.activeInHierarchy && !mb._destroyed) { mb._live = true; Call(mb, "OnEnable"); }
                }
        }

        static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Tree(root))
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && mb._live) { mb._live = false; Call(mb, "OnDisable"); }
            foreach (Coroutine co in _coroutines)
                if (!co._owner.gameObject.activeInHierarchy) co._done = true;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go._active == value) return;
            bool was = go.activeInHierarchy;
            go._active = value;
            if (_loading || go._destroyed) return;
            if (!was && go.activeInHierarchy) Activate(go);
            else if (was && !go.activeInHierarchy) Deactivate(go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b._enabled == value) return;
            b._enabled = value;
            if (_loading || !(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (value) Activate(b.gameObject);
            else if (mb._live) { mb._live = false; Call(mb, "OnDisable"); }
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go._components)
                        if (c is MonoBehaviour mb && mb._live) list.Add(mb);
            return list;
        }

        static void Phase(string name, bool started)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb._live && !mb._destroyed && mb._started == started)
                {
                    if (!started) mb._started = true;
                    Call(mb, name);
                }
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time._time += Time.deltaTime;
            Input._up.AddRange(Input._pending);
            Input._pending.Clear();
            Phase("Start", false);
            // Each frame runs exactly one FixedUpdate pass, or none while timeScale is zero, so
            // EngineHost.Run(2 * fixedDeltaTime) gives two FixedUpdate calls per behaviour. Unity
            // instead runs FixedUpdate zero or several times per frame as fixed time accrues.
            if (Time.timeScale != 0f) Phase("FixedUpdate", true);
            Phase("Update", true);
            RunCoroutines();
            Phase("LateUpdate", true);
            Input._up.Clear();
            foreach (KeyValuePair<Object, double> d in _destroys.ToArray())
                if (d.Value <= Time._time + 1e-6) { _destroys.Remove(d); DestroyNow(d.Key); }
            if (_pendingScene != null) { string s = _pendingScene; _pendingScene = null; LoadSceneNow(s); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { _routine = routine, _owner = owner };
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co._steppedFrame = Time.frameCount;
            co._waitFor = null;
            co._waitUntil = -1;
            try
            {
                if (!co._routine.MoveNext()) { co._done = true; return; }
            }
            catch (Exception e)
            {
                co._done = true;
                LogException(e);
                return;
            }
            object y = co._routine.Current;
            // Only WaitForSeconds, a Coroutine and a CustomYieldInstruction hold a coroutine back.
            // Null and every other yield, WaitForEndOfFrame and WaitForFixedUpdate included,
            // resume on the next frame's coroutine pass, after Update. In Unity, WaitForEndOfFrame
            // resumes later in the same frame and WaitForFixedUpdate after the next fixed step.
            if (y is WaitForSeconds w) co._waitUntil = Time._time + w._seconds;
            else if (y is Coroutine || y is CustomYieldInstruction) co._waitFor = y;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._done || co._steppedFrame == Time.frameCount) continue;
                if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy) { co._done = true; continue; }
                if (co._waitUntil >= 0 && Time._time + 1e-6 < co._waitUntil) continue;
                if (co._waitFor is Coroutine other && !other._done) continue;
                if (co._waitFor is CustomYieldInstruction custom && custom.keepWaiting) continue;
                Step(co);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        // ---- destroy and scenes ----

        internal static void ScheduleDestroy(Object obj, float seconds) => _destroys.Add(new KeyValuePair<Object, double>(obj, Time._time + seconds));

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb._live) { mb._live = false; Call(mb, "OnDisable"); }
                if (c is MonoBehaviour awoken && awoken._awoken) Call(awoken, "OnDestroy");
                c._destroyed = true;
                c.gameObject._components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.activeInHierarchy) Deactivate(go);
            go.transform._parent?._children.Remove(go.transform);
            go.transform._parent = null;
            foreach (GameObject g in Tree(go))
            {
                foreach (Component comp in g._components.ToArray())
                    if (comp is MonoBehaviour mb && mb._awoken) Call(mb, "OnDestroy");
                g._destroyed = true;
                foreach (Component comp in g._components) comp._destroyed = true;
                _objects.Remove(g);
            }
            foreach (Coroutine co in _coroutines)
                if (co._owner._destroyed) co._done = true;
        }

        internal static void Detach(GameObject root)
        {
            foreach (GameObject go in Tree(root)) _objects.Remove(go);
        }

        internal static void RequestScene(string name)
        {
            if (!EngineHost._scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            _pendingScene = name;
        }

        internal static void LoadSceneNow(string name)
        {
            if (!EngineHost._scenes.TryGetValue(name, out Action setup))
            {
                RequestScene(name);
                return;
            }
            foreach (GameObject go in _objects.ToArray())
                if (!go._dontDestroy && go.transform._parent is null) DestroyNow(go);
            _destroys.RemoveAll(d => d.Key._destroyed);
            _activeScene = name;
            int first = _objects.Count;
            _loading = true;
            try { setup(); }
            finally { _loading = false; }
            foreach (GameObject go in _objects.GetRange(first, _objects.Count - first))
                if (go.transform._parent is null && !go._destroyed) Activate(go);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (KeyValuePair<object, object> kv in map)
                if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
            if (root.activeInHierarchy) Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go._active = src._active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            go.transform._parent = parent;
            parent?._children.Add(go.transform);
            foreach (Component c in src._components)
                if (!(c is Transform) && !c._destroyed) map[c] = AddRaw(go, c.GetType());
            foreach (Transform child in src.transform._children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly) continue;
                    // For script types, only public or SerializeField fields of a type that
                    // Serializable accepts are copied. Custom [Serializable] classes, and structs
                    // outside the UnityEngine namespace, keep whatever the new instance's
                    // constructor gave them, while Unity copies them into the clone. Fields of
                    // UnityEngine types are all copied, private ones included.
                    if (!engineType && ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Element types are checked recursively, so an array of arrays or a List of arrays
            // counts as serializable and CopyValue copies it level by level. Unity does not
            // serialize such nested containers.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(Events.UnityEventBase).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        internal static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is Events.UnityEventBase e) return e.CloneWith(map);
            return value;
        }
    }
}
