// Stand-in for the game engine's player loop: the host (example/) registers scene builders, sets Input
// and calls Frame(). A frame runs Start, mouse events, Start, Update, Invoke, coroutines, visibility events,
// then destroys and scene loads. What a player would hear and see is written to ml_Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> md_Scenes = new Dictionary<int, Action>();
        public static readonly List<string> ml_Log = new List<string>();
        public static readonly List<GameObject> ml_Objects = new List<GameObject>();
        public static int m_Scene = -1, m_Frame;
        public static bool m_Quit;

        internal static int m_Load = -1;
        internal static bool m_Building;
        internal static readonly List<Object> ml_ToDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> ml_Async = new List<AsyncOperation>();
        internal static readonly List<C_Invoke> ml_Invokes = new List<C_Invoke>();
        private static readonly List<C_Routine> ml_Routines = new List<C_Routine>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> md_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static GameObject m_Over, m_Pressed;

        internal class C_Invoke { public MonoBehaviour m_Owner; public string m_Method; public float m_Time; }

        private class C_Routine { public MonoBehaviour m_Owner; public IEnumerator m_Body; public float m_Wait; public int m_Frame; public bool m_Done; }

        public static void Log(string line) { ml_Log.Add(line); }

        public static GameObject Find(string name)
        {
            return ml_Objects.FirstOrDefault(o => o.name == name);
        }

        // Takes the object and its children out of the scene: a prefab, copied by Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            ml_Objects.Remove(go);
            foreach (var t in go.transform.ml_Children) Prefab(t.gameObject);
            return go;
        }

        public static void LoadScene(int level)
        {
            m_Load = -1;
            ml_Async.Clear();
            foreach (var go in ml_Objects.ToList())
                if (!f_Root(go).m_Keep) f_Kill(go);
            m_Over = m_Pressed = null;
            m_Scene = level;
            Log("scene " + level);
            m_Building = true;
            try { md_Scenes[level](); }
            finally { m_Building = false; }
            // While the builder runs, f_Wake returns at once, so Awake comes here, after the
            // builder has set the scripts' fields; Unity instead calls Awake inside AddComponent,
            // before such assignments.
            foreach (var go in ml_Objects.Where(o => o.transform.parent == null).ToList()) f_Wake(go);
        }

        public static void Frame()
        {
            m_Frame++;
            Input.f_Frame();
            // Start comes before the mouse events, and again for what those events switched on.
            f_Start();
            f_Mouse();
            var live = f_Start();
            foreach (var b in live.Where(b => b.enabled && b.m_Started && b.gameObject.activeInHierarchy)) f_Call(b, "Update");
            foreach (var i in ml_Invokes.Where(i => i.m_Time <= Time.time).ToList())
                if (ml_Invokes.Remove(i) && i.m_Owner) f_Call(i.m_Owner, i.m_Method);
            foreach (var r in ml_Routines.ToList())
                if (!r.m_Done && r.m_Frame != m_Frame && r.m_Wait <= Time.time) f_Step(r);
            ml_Routines.RemoveAll(r => r.m_Done);
            f_Visibility();
            foreach (var o in ml_ToDestroy.ToList())
                if (o is GameObject go) f_Kill(go);
                else if (o is Component c) { c.m_Destroyed = true; c.gameObject.ml_Components.Remove(c); }
            ml_ToDestroy.Clear();
            Input.ml_Keys.Clear();
            var op = ml_Async.FirstOrDefault(a => a.allowSceneActivation);
            if (op != null) m_Load = op.m_Level;
            if (m_Load >= 0) LoadScene(m_Load);
        }

        private static List<MonoBehaviour> f_Start()
        {
            var live = ml_Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.ml_Components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => b.enabled && !b.m_Started && b.gameObject.activeInHierarchy))
            {
                b.m_Started = true;
                f_Call(b, "Start");
            }
            return live;
        }

        internal static void f_Wake(GameObject go)
        {
            if (m_Building || !go.activeInHierarchy) return;
            foreach (var b in go.ml_Components.OfType<MonoBehaviour>().Where(b => !b.m_Awake).ToList())
            {
                b.m_Awake = true;
                f_Call(b, "Awake");
            }
            foreach (var t in go.transform.ml_Children.ToList()) f_Wake(t.gameObject);
        }

        // Coroutines stop when their object is deactivated.
        internal static void f_Sleep()
        {
            foreach (var r in ml_Routines.Where(r => !r.m_Owner.gameObject.activeInHierarchy)) r.m_Done = true;
        }

        internal static void f_StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new C_Routine { m_Owner = owner, m_Body = body };
            ml_Routines.Add(r);
            f_Step(r);
        }

        private static void f_Step(C_Routine r)
        {
            r.m_Frame = m_Frame;
            try
            {
                r.m_Done = !r.m_Owner.gameObject.activeInHierarchy || !r.m_Body.MoveNext();
            }
            catch (Exception e)
            {
                r.m_Done = true;
                f_Error(r.m_Owner, e);
            }
            // Only WaitForSeconds delays a step by time; any other yielded value, an
            // AsyncOperation included, resumes on the next frame, while Unity waits for such an
            // operation to finish.
            r.m_Wait = r.m_Body.Current is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
        }

        internal static void f_Send(GameObject go, string method, object value = null)
        {
            foreach (var b in go.ml_Components.OfType<MonoBehaviour>().ToList()) f_Call(b, method, value);
        }

        // Calls a message method by name on the class or its base classes, private ones too.
        internal static void f_Call(MonoBehaviour b, string method, object value = null)
        {
            var key = (b.GetType(), method, value == null ? 0 : 1);
            if (!md_Methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == key.Item3);
                md_Methods[key] = m;
            }
            try
            {
                m?.Invoke(b, value == null ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                f_Error(b, e.InnerException);
            }
        }

        // As the engine does, a script's exception is logged and the frame goes on.
        private static void f_Error(MonoBehaviour b, Exception e)
        {
            Log("exception " + e.GetType().Name + " in " + b.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        // OnMouseOver and OnMouseExit go to the collider under the mouse, OnMouseUp to the one pressed.
        private static void f_Mouse()
        {
            // Only OnMouseOver, OnMouseExit and OnMouseUp are sent; Unity also sends OnMouseEnter,
            // OnMouseDown, OnMouseDrag and OnMouseUpAsButton.
            GameObject over = null;
            if (Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit, float.MaxValue))
                over = hit.collider.gameObject;
            if (m_Over && m_Over != over) f_Send(m_Over, "OnMouseExit");
            m_Over = over;
            if (over) f_Send(over, "OnMouseOver");
            if (Input.GetMouseButtonDown(0)) m_Pressed = over;
            if (Input.GetMouseButtonUp(0) && m_Pressed)
            {
                f_Send(m_Pressed, "OnMouseUp");
                m_Pressed = null;
            }
        }

        // OnBecameVisible and OnBecameInvisible when a renderer's box enters or leaves the camera's view.
        private static void f_Visibility()
        {
            var cam = Camera.main;
            if (!cam) return;
            var c = cam.transform.position;
            foreach (var go in ml_Objects.Where(o => o.activeInHierarchy).ToList())
                foreach (var r in go.ml_Components.OfType<Renderer>().ToList())
                {
                    var b = r.bounds;
                    // Visibility is tested only against the main camera's x-y rectangle from
                    // orthographicSize and aspect, with no depth; Unity counts any camera's view
                    // frustum, the editor's scene view included.
                    var v = r.enabled && Mathf.Abs(b.center.x - c.x) <= cam.orthographicSize * cam.aspect + b.extents.x
                        && Mathf.Abs(b.center.y - c.y) <= cam.orthographicSize + b.extents.y;
                    if (r.m_Visible == v) continue;
                    r.m_Visible = v;
                    f_Send(go, v ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }

        private static GameObject f_Root(GameObject go)
        {
            return go.transform.parent == null ? go : f_Root(go.transform.parent.gameObject);
        }

        private static void f_Kill(GameObject go)
        {
            foreach (var t in go.transform.ml_Children.ToList()) f_Kill(t.gameObject);
            go.m_Destroyed = true;
            foreach (var c in go.ml_Components) c.m_Destroyed = true;
            go.transform.parent?.ml_Children.Remove(go.transform);
            ml_Objects.Remove(go);
            ml_Invokes.RemoveAll(i => i.m_Owner.gameObject == go);
            foreach (var r in ml_Routines.Where(r => r.m_Owner.gameObject == go)) r.m_Done = true;
        }

        // Copies an object with its children and components; references inside the copied tree
        // point at the copies.
        internal static GameObject f_Copy(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var copy = f_CopyTree(source, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
            return copy;
        }

        private static GameObject f_CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, m_Active = source.m_Active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.m_Parent = parent;
            parent?.ml_Children.Add(go.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            foreach (var c in source.ml_Components.Skip(1))
            {
                var n = c.f_Clone(go);
                go.ml_Components.Add(n);
                map[c] = n;
            }
            foreach (var t in source.transform.ml_Children) f_CopyTree(t.gameObject, go.transform, map);
            return go;
        }
    }
}
