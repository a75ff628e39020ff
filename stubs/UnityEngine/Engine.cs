// Not Unity API: the engine's run time that player/ drives: scenes from a table of script names, the frame loop
// (Start/Update/LateUpdate/OnGUI called by name, coroutines, Invoke, deferred Destroy, level loading) and the filling
// of a script's reference fields that Unity does from scene or prefab data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene name -> the type names (simple or full) of the scene's root scripts.</summary>
        public static Dictionary<string, string[]> SceneTable = new Dictionary<string, string[]>();
        /// <summary>Labels of the GUI.Button calls of this frame.</summary>
        public static readonly List<string> GuiButtons = new List<string>();
        /// <summary>A GUI.Button with this label returns true once.</summary>
        public static string PendingGuiClick;
        /// <summary>A mouse press or release that the next frame's OnGUI handles (the mouse stand-in for scripts that read Event.current).</summary>
        public static Event PendingMouseEvent;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>How deep FillReferences goes into the components it creates.</summary>
        public const int FillDepthLimit = 4;

        internal sealed class Invocation
        {
            public readonly MonoBehaviour Owner; public readonly string Method; public readonly float At;
            public Invocation(MonoBehaviour owner, string method, float at) { Owner = owner; Method = method; At = at; }
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type> s_scriptTypes = new Dictionary<string, Type>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static string s_pendingLevel;
        static float s_lastFrameStart;

        /// <summary>The live GameObjects of the scene (roots and children), in order of creation.</summary>
        public static IList<GameObject> Objects { get { return s_objects.ToArray(); } }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        #region Scenes

        /// <summary>Creates the scene's scripts now, each on its own GameObject named after it.</summary>
        public static void LoadScene(string scene)
        {
            Application.loadedLevelName = scene;
            string[] scripts;
            if (!SceneTable.TryGetValue(scene, out scripts))
            {
                Debug.LogError("scene " + scene + " is not in the scene table");
                return;
            }
            foreach (var entry in scripts)
            {
                // "Object name:Type" puts a script or an engine component (a camera) on an object of that name.
                int colon = entry.IndexOf(':');
                string script = entry.Substring(colon + 1);
                Type type = FindScriptType(script) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + script);
                if (type == null) Console.WriteLine("scene " + scene + ": script " + script + " is not in the build");
                else WireClicks(CreateScript(new GameObject(colon < 0 ? type.Name : entry.Substring(0, colon)), type));
            }
        }

        /// <summary>iGUI's designer keeps in the scene data each element's click handler, "FIELD_Click" on the scene's script.</summary>
        static void WireClicks(Component script)
        {
            if (script == null) return;
            foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var handler = script.GetType().GetMethod(f.Name + "_Click", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var element = f.GetValue(script) as iGUI.iGUIElement;
                if (handler != null && element != null && handler.GetParameters().Length == 1)
                    element.clickCallback = caller => handler.Invoke(script, new object[] { caller });
            }
        }

        /// <summary>A MonoBehaviour type of a loaded assembly by simple or full name; null when there is none.</summary>
        public static Type FindScriptType(string name)
        {
            Type found;
            if (s_scriptTypes.TryGetValue(name, out found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                found = types.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(MonoBehaviour).IsAssignableFrom(t)
                                                  && !t.IsAbstract && !t.ContainsGenericParameters);
                if (found != null) return s_scriptTypes[name] = found;
            }
            return null;
        }

        /// <summary>Adds a script as a scene or prefab does: reference fields filled before Awake.</summary>
        public static Component CreateScript(GameObject go, Type type)
        {
            Component c = AddComponent(go, type, false);
            if (c != null) { Fill(c, 0); AwakeObject(go); }
            return c;
        }

        #endregion

        #region Objects and components

        internal static Component AddComponent(GameObject go, Type type, bool awake)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t, awake);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (awake) AwakeObject(go);
            return c;
        }

        /// <summary>Awake (then OnEnable) for the scripts of an active scene object that have not had it.</summary>
        static void AwakeObject(GameObject go)
        {
            if (go.m_isAsset || !go.activeInHierarchy) return;
            foreach (var mb in go.m_components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.m_awoken || !mb) continue;
                mb.m_awoken = true;
                SendMessage(mb, "Awake");
                if (mb.enabled && mb && go.activeInHierarchy) SendMessage(mb, "OnEnable");
            }
        }

        /// <summary>Fills each null public field of a Component type with a new object named after the field, under the script.</summary>
        public static void FillReferences(MonoBehaviour script) { Fill(script, 0); }

        static void Fill(Component owner, int depth)
        {
            if (depth >= FillDepthLimit) return;
            foreach (var f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(GameObject) && !(f.GetValue(owner) is GameObject g && g))
                {
                    var child = new GameObject(f.Name, owner.gameObject.m_isAsset);
                    child.transform.SetParent(owner.transform, false);
                    f.SetValue(owner, child);
                    continue;
                }
                if (f.IsInitOnly || f.IsNotSerialized || !typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
                if (f.GetValue(owner) is Object current && current) continue;
                // iGUI keeps a scene's code-behind script on its root element, which holds all the others.
                if (typeof(iGUI.iGUIRoot).IsAssignableFrom(f.FieldType) && owner.GetComponent<iGUI.iGUIRoot>() == null)
                {
                    f.SetValue(owner, AddComponent(owner.gameObject, f.FieldType, false));
                    continue;
                }
                var go = new GameObject(f.Name, owner.gameObject.m_isAsset);
                go.transform.SetParent(owner.transform, false);
                Component c = f.FieldType == typeof(Transform) ? go.transform : AddComponent(go, f.FieldType, false);
                if (c == null) continue;
                f.SetValue(owner, c);
                Fill(c, depth + 1);
                AwakeObject(go);
            }
        }

        /// <summary>A live copy of an object or prefab template: a new component of each type on it, fields filled, Awake run.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var clone = new GameObject(original.m_name + "(Clone)");
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var c in original.m_components.ToArray())
                if (c && !(c is Transform) && clone.GetComponent(c.GetType()) == null) AddComponent(clone, c.GetType(), false);
            foreach (var c in clone.m_components.ToArray()) if (!(c is Transform)) Fill(c, 0);
            AwakeObject(clone);
            return clone;
        }

        /// <summary>Awake/OnEnable or OnDisable for the scripts under an object whose activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_isAsset) return;
            foreach (var mb in go.m_components.OfType<MonoBehaviour>().Where(mb => mb.m_awoken).ToArray())
            {
                if (mb.enabled) SendMessage(mb, nowActive ? "OnEnable" : "OnDisable");
                if (!nowActive) StopCoroutines(mb);
            }
            if (nowActive) AwakeObject(go);
            foreach (var child in go.transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        /// <summary>Destroys at once: children first, then OnDisable/OnDestroy for the scripts that were awake.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_components.ToArray()) DestroyComponent(c);
                go.m_destroyed = true;
                go.transform.SetParent(null, false);
                s_objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the Transform of '" + obj.name + "' is not permitted; destroy its GameObject.");
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.m_components.Remove(c); }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (!c) return;
            var mb = c as MonoBehaviour;
            if (mb != null && mb.m_awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) SendMessage(mb, "OnDisable");
                SendMessage(mb, "OnDestroy");
            }
            if (mb != null) { StopCoroutines(mb); s_invokes.RemoveAll(i => i.Owner == mb); }
            c.m_destroyed = true;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var co in s_coroutines) if (co.m_owner == mb) co.m_done = true; }

        #endregion

        #region Messages

        /// <summary>Calls the parameterless method of that name (any visibility, declared on the script's type or a base); returns its result.</summary>
        internal static object SendMessage(MonoBehaviour target, string name)
        {
            var key = new KeyValuePair<Type, string>(target.GetType(), name);
            MethodInfo method;
            if (!s_messages.TryGetValue(key, out method))
            {
                for (Type t = key.Key; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                s_messages[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(target, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        /// <summary>An exception from a message or coroutine: written to stderr; the program goes on.</summary>
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        #endregion

        #region Frame

        static void StartScripts(MonoBehaviour[] scripts)
        {
            foreach (var mb in scripts)
            {
                if (mb.m_started || !mb.m_awoken || !Runs(mb)) continue;
                mb.m_started = true;
                if (SendMessage(mb, "Start") is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
        }

        /// <summary>One frame: Start, Update, Invoke timers, coroutines, LateUpdate, OnGUI, deferred Destroy, pending level load.</summary>
        public static void Frame()
        {
            float now = Time.realtimeSinceStartup;
            Time.deltaTime = System.Math.Min(now - s_lastFrameStart, 1f / 3);  // the engine's maximum frame time, as a slow frame counts
            Time.time = s_lastFrameStart = now;
            Time.frameCount++;
            GuiButtons.Clear();

            var scripts = s_objects.ToArray().SelectMany(go => go.m_components.OfType<MonoBehaviour>()).Where(mb => mb.m_awoken).ToArray();
            StartScripts(scripts);
            Run(scripts, "Update");
            foreach (var inv in s_invokes.Where(i => i.At <= Time.time).ToArray())
            {
                s_invokes.Remove(inv);
                // A script added during this frame gets its Start before its first invoke, as in Unity.
                if (inv.Owner && !inv.Owner.m_started) StartScripts(new[] { inv.Owner });
                if (inv.Owner) SendMessage(inv.Owner, inv.Method);
            }
            foreach (var co in s_coroutines.ToArray())
            {
                if (!co.m_owner) co.m_done = true;
                else if (co.m_lastStepFrame < Time.frameCount) co.Step();
            }
            s_coroutines.RemoveAll(co => co.m_done);
            Run(scripts, "LateUpdate");
            Event.current = PendingMouseEvent ?? new Event();
            PendingMouseEvent = null;
            Run(scripts, "OnGUI");
            Event.current = null;

            foreach (var d in s_toDestroy.Where(d => d.Value <= Time.time).ToArray())
            {
                s_toDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                foreach (var go in s_objects.Where(g => g.transform.parent == null && !g.m_dontDestroyOnLoad).ToArray()) DestroyNow(go);
                LoadScene(level);
            }
        }

        static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void Run(MonoBehaviour[] scripts, string message)
        {
            foreach (var mb in scripts) if (mb.m_started && Runs(mb)) SendMessage(mb, message);
        }

        /// <summary>Destroys every object and forgets pending work (a fresh engine, e.g. between tests).</summary>
        public static void Reset()
        {
            // OnDestroy may make new objects (a singleton asked for again): those go too.
            for (int i = 0; i < 5 && s_objects.Count > 0; i++)
                foreach (var go in s_objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_toDestroy.Clear();
            s_pendingLevel = null; PendingGuiClick = null; PendingMouseEvent = null; QuitRequested = false; GuiButtons.Clear();
            Application.ResetLog();
        }

        #endregion
    }
}
