// Stand-in for the Unity player loop, run by the host program (player/): the scene's objects in
// the order they were made, their messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), Instantiate's copies, end-of-frame destroys, a plain physics
// step over box colliders and the main camera's visibility messages. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<Renderer, bool> seen = new Dictionary<Renderer, bool>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool playing;

        /// <summary>Set by Application.Quit; the host stops after the frame.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by the scripts' messages; each is printed and the frame goes on, as in Unity.</summary>
        public static int Exceptions { get; private set; }

        /// <summary>Starts an empty scene: no objects, time 0, input cleared, Random seeded, PlayerPrefs read again.</summary>
        public static void Reset(int seed = 1)
        {
            objects.Clear(); toDestroy.Clear(); contacts.Clear(); seen.Clear(); pendingKeys.Clear(); keysDown.Clear();
            Camera.all.Clear();
            playing = false; QuitRequested = false; Exceptions = 0;
            Time.Reset(); Input.Reset(); Random.seed = seed; PlayerPrefs.Reload();
            AudioListener.volume = 1; RenderSettings.ambientLight = Color.gray;
        }

        /// <summary>Makes the object and its children a prefab: a template that stays out of the frames.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Hierarchy()) t.gameObject.template = true;
        }

        /// <summary>Loads the built scene: Awake and OnEnable for the active objects, in the order they were made.</summary>
        public static void Play()
        {
            playing = true;
            foreach (GameObject g in Live().ToArray())
                if (g.activeSelf) Activate(g);
        }

        public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.template && !g.destroyed); }
        public static IEnumerable<GameObject> Roots() { return Live().Where(g => g.transform.parent == null); }

        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        /// <summary>One frame of 1/50 s of game time.</summary>
        public static void Frame()
        {
            Time.Advance();
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            GameObject[] scene = Live().ToArray();
            foreach (Behaviour b in Behaviours(scene, false))
            {
                if (b.started || !Runs(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame while time runs, with no
            // catching up or skipping. Unity runs them zero or more times per frame, according to
            // the fixed timestep.
            if (Time.timeScale > 0)
            {
                Call(scene, "FixedUpdate");
                Physics(scene);
            }
            Call(scene, "Update");
            Call(scene, "LateUpdate");
            foreach (GameObject g in scene)
                if (!g.destroyed && g.activeSelf)
                    foreach (Component c in g.components.ToArray()) c.EngineUpdate(Time.deltaTime);
            Visibility(scene);
            Object[] doomed = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object o in doomed) DestroyNow(o);
        }

        /// <summary>Tears the scene down as the application quits: OnDisable and OnDestroy for every object.</summary>
        public static void Shutdown()
        {
            foreach (GameObject g in Roots().ToArray()) DestroyNow(g);
            playing = false;
        }

        static IEnumerable<Behaviour> Behaviours(GameObject[] scene, bool started)
        {
            foreach (GameObject g in scene)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && (!started || b.started)) yield return b;
        }
        /// <summary>
        /// Only activeSelf of the script's own object is checked, so a script under an inactive
        /// parent still gets its messages here. Unity goes by activeInHierarchy.
        /// </summary>
        static bool Runs(Behaviour b) { return !b.destroyed && !b.go.destroyed && b.go.activeSelf && b.enabledSelf && b.awakened; }
        static void Call(GameObject[] scene, string message)
        {
            foreach (Behaviour b in Behaviours(scene, true))
                if (Runs(b)) Send(b, message);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls the named method of a script with the argument, or with none when it takes none.</summary>
        internal static void Send(Behaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return;
            try { m.Invoke(b, ps.Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e)
            {
                Exceptions++;
                Console.Error.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        static bool InScene(GameObject g) { return playing && !g.template && !g.destroyed; }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && g.activeSelf)
                {
                    if (!b.awakened) { b.awakened = true; Send(b, "Awake"); }
                    if (b.enabledSelf && g.activeSelf) Send(b, "OnEnable");
                }
        }
        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && b.awakened && b.enabledSelf) Send(b, "OnDisable");
        }

        /// <summary>All flags are set first, then the objects that changed get their messages.</summary>
        internal static void SetActive(GameObject[] group, bool state)
        {
            GameObject[] changed = group.Where(g => g.activeSelf != state).ToArray();
            foreach (GameObject g in changed) g.activeSelf = state;
            foreach (GameObject g in changed)
                if (InScene(g) && g.activeSelf == state)
                {
                    if (state) Activate(g); else Deactivate(g);
                }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledSelf == value) return;
            b.enabledSelf = value;
            if (b is MonoBehaviour && b.go != null && InScene(b.go) && b.go.activeSelf && b.awakened)
                Send(b, value ? "OnEnable" : "OnDisable");
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && InScene(c.go) && c.go.activeSelf)
            {
                b.awakened = true;
                Send(b, "Awake");
                if (b.enabledSelf) Send(b, "OnEnable");
            }
        }

        internal static void DestroyLater(Object o)
        {
            if ((object)o != null && !o.destroyed && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.Hierarchy().Reverse().ToArray())
                {
                    GameObject x = t.gameObject;
                    if (x.activeSelf && InScene(x)) Deactivate(x);
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour b && b.awakened && InScene(x)) Send(b, "OnDestroy");
                    foreach (Component c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.SetParentKeepLocal(null);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awakened && InScene(c.go))
                {
                    if (b.enabledSelf && c.go.activeSelf) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>
        /// Copies the whole hierarchy: each component is made new, gets the original's serialized
        /// fields (public ones of scripts, all of the engine's own) with references into the
        /// hierarchy pointed at the copies, and an active copy wakes at once.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = null;
            foreach (Transform t in src.transform.Hierarchy())
            {
                GameObject from = t.gameObject;
                GameObject to = new GameObject(from.name);
                map[from] = to;
                to.activeSelf = from.activeSelf;
                to.layer = from.layer; to.tag = from.tag; to.hideFlags = from.hideFlags;
                if (root == null) root = to;
                else to.transform.SetParentKeepLocal((Transform)map[from.transform.parent]);
                foreach (Component c in from.components)
                {
                    if (c.destroyed) continue;
                    Component copy = c is Transform ? to.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                    if (!(c is Transform)) to.Attach(copy);
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
            }
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            root.transform.localScale = src.transform.lossyScale;
            root.name = src.name + "(Clone)";
            foreach (Transform t in root.transform.Hierarchy())
                if (InScene(t.gameObject) && t.gameObject.activeSelf) Activate(t.gameObject);
            return original is GameObject ? root : map[original];
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                // Scripts only have their public fields copied, so a private field marked
                // SerializeField keeps its default in the copy. Unity's Instantiate copies that
                // field too.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly
                    | (t.Assembly == engine ? BindingFlags.NonPublic : 0);
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (t == typeof(Transform) && f.Name != "localPosition" && f.Name != "localRotation" && f.Name != "localScale")) continue;
                    if (t.Assembly == engine && f.Name == "go") continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Arrays are the only values copied element by element. A List or a nested serializable
        /// object ends up shared by the original and the copy, and its references are not pointed
        /// at the copies. In Unity the copy gets its own.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is System.Array a)
            {
                System.Array b = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            return value;
        }

        static Rigidbody BodyOf(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody r = t.gameObject.rigidbody;
                if (r != null) return r;
            }
            return null;
        }

        /// <summary>
        /// Moves each body by its velocity along the axes its constraints leave free, then sends
        /// trigger or collision messages for each pair of overlapping boxes, Enter once per new contact.
        /// </summary>
        static void Physics(GameObject[] scene)
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject g in scene)
            {
                Rigidbody r = g.activeSelf && !g.destroyed ? g.rigidbody : null;
                if (r == null) continue;
                // No gravity acts on the bodies here, unlike a Unity Rigidbody with its default
                // settings.
                r.velocity = r.velocity * Mathf.Max(0, 1 - r.drag * dt);
                Vector3 step = r.velocity * dt;
                if ((r.constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
                if ((r.constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
                if ((r.constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
                if (step != Vector3.zero) g.transform.position = g.transform.position + step;
            }
            List<(Collider c, Rigidbody body, Bounds box)> boxes = new List<(Collider, Rigidbody, Bounds)>();
            foreach (GameObject g in scene)
                if (g.activeSelf && !g.destroyed)
                    foreach (Component c in g.components)
                        if (c is BoxCollider box && box.enabled && !box.destroyed)
                        {
                            Transform t = g.transform;
                            Vector3 s = t.lossyScale;
                            Vector3 size = Vector3.Scale(box.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                            // Rotation moves the box's center, but the bounds stay axis-aligned
                            // with the unrotated size. A rotated box therefore overlaps
                            // differently than Unity's oriented box collider.
                            boxes.Add((box, BodyOf(box), new Bounds(t.position + t.rotation * Vector3.Scale(s, box.center), size)));
                        }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i]; var b = boxes[j];
                    if ((a.body == null && b.body == null) || a.body == b.body || !a.box.Intersects(b.box)) continue;
                    now.Add((a.c, b.c));
                    bool enter = !contacts.Contains((a.c, b.c));
                    if (a.c.isTrigger || b.c.isTrigger)
                    {
                        string m = enter ? "OnTriggerEnter" : "OnTriggerStay";
                        Notify(a.c.gameObject, m, b.c);
                        Notify(b.c.gameObject, m, a.c);
                    }
                    else
                    {
                        // Solid boxes only get the messages and nothing stops them overlapping.
                        // Unity's physics would push them apart.
                        string m = enter ? "OnCollisionEnter" : "OnCollisionStay";
                        Notify(a.c.gameObject, m, new Collision(b.c.gameObject));
                        Notify(b.c.gameObject, m, new Collision(a.c.gameObject));
                    }
                }
            // Pairs that stop touching are dropped here with no OnTriggerExit or OnCollisionExit,
            // which Unity would send.
            contacts = now;
        }

        static void Notify(GameObject g, string message, object arg)
        {
            if (g.destroyed || !g.activeSelf) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && b.awakened && !b.destroyed) Send(b, message, arg);
        }

        /// <summary>A renderer is seen while it lies in front of the main camera within its far clip plane.</summary>
        static void Visibility(GameObject[] scene)
        {
            Camera cam = Camera.main;
            foreach (GameObject g in scene)
            {
                if (g.destroyed || !g.activeSelf) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is Renderer r)) continue;
                    bool visible = false;
                    if (cam != null && r.enabled)
                    {
                        Vector3 d = g.transform.position - cam.transform.position;
                        // There is no field-of-view test: anything ahead of the camera within the
                        // far plane counts as seen. Unity culls by the whole frustum and counts
                        // any camera, not only the main one.
                        visible = Vector3.Dot(d, cam.transform.forward) > 0 && d.magnitude <= cam.farClipPlane;
                    }
                    seen.TryGetValue(r, out bool was);
                    if (visible == was) continue;
                    seen[r] = visible;
                    Notify(g, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }
    }
}
