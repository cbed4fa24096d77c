// Stand-in for the Unity engine: the host side that runs the scene's frames.
//
// Host API (the example and the tests play Unity's part with it):
//   Engine.Step(float seconds)  runs one whole frame of `seconds` real time: the fixed physics steps
//       due (every Time.fixedDeltaTime of scaled time: bodies move, joints hold, trigger then
//       collision messages, WaitForFixedUpdate coroutines resume), then pending Start calls, Update
//       of every active enabled MonoBehaviour, coroutines whose wait is over, the destroys due, and
//       last the one-frame input is cleared. It never sleeps; the caller paces real time.
//   Engine.Reset()  unloads the scene (OnDisable, then old objects equal null) and resets time
//       (timeScale 1, fixedDeltaTime 0.02), input and coroutines, for a fresh scene.
//   Input.SetPointer(bool held, Vector3 position), Input.PressKey(KeyCode key)  before a Step.
// A scene is built with new GameObject(name), AddComponent<T>() and transform.parent; build it under
// an inactive root and activate the root when wired, so every Awake sees the finished scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        private const float Gravity = -9.81f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(new PairComparer());
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();
        private static int frame;
        private static double fixedBacklog;

        public static void Step(float seconds)
        {
            frame++;
            Time.frameDelta = seconds * Time.timeScale;
            Time.now += Time.frameDelta;
            fixedBacklog += Time.frameDelta;
            // Every fixed step that is due runs in this loop, however long the frame. Unity caps
            // one frame's catch-up by Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && fixedBacklog >= Time.fixedDeltaTime)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                // No FixedUpdate message is sent around a physics step, unlike Unity, so a
                // script's FixedUpdate never runs here.
                PhysicsStep(Time.fixedDeltaTime);
                ResumeCoroutines(true);
                Time.inFixedStep = false;
            }
            foreach (MonoBehaviour mb in Scripts())
            {
                if (mb.live && !mb.started && mb.awakeFrame < frame && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in Scripts())
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    Send(mb, "Update", null);
                }
            }
            // No LateUpdate is sent after Update, unlike Unity.
            ResumeCoroutines(false);
            DestroyDue();
            Input.EndFrame();
        }

        public static void Reset()
        {
            // As when a scene unloads: each active script gets OnDisable.
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.parentTransform == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            Objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            contacts.Clear();
            frame = 0;
            fixedBacklog = 0;
            Time.Reset();
            Input.Reset();
        }

        private static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        // ---- life cycle ----

        // Brings the scripts of an object and its children in line with their active state:
        // Awake once and OnEnable when active, OnDisable and stopped coroutines when not.
        internal static void Refresh(GameObject go)
        {
            Transform parent = go.transform.parent;
            Refresh(go, parent == null || parent.gameObject.activeInHierarchy);
        }

        private static void Refresh(GameObject go, bool parentActive)
        {
            bool active = parentActive && go.activeSelf && !go.destroyed;
            foreach (Component c in go.components.ToArray())
            {
                RefreshComponent(c, active);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject, active);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            RefreshComponent(c, !c.destroyed && c.gameObject.activeInHierarchy);
        }

        private static void RefreshComponent(Component c, bool active)
        {
            if (!(c is MonoBehaviour mb))
            {
                return;
            }
            if (active && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    mb.awakeFrame = frame;
                    Send(mb, "Awake", null);
                }
                if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.live = true;
                    Send(mb, "OnEnable", null);
                }
                else if (!mb.enabled && mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable", null);
                }
            }
            else
            {
                if (mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable", null);
                }
                foreach (Coroutine routine in mb.coroutines.ToArray())
                {
                    StopCoroutine(routine);
                }
            }
        }

        // Calls a message (Awake, Update, OnTriggerEnter …) by name, private or inherited; an
        // exception is printed and the frame goes on, as in Unity.
        internal static void Send(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo method = FindMessage(mb.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messages[(type, message)] = found;
            return found;
        }

        private static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive object gives null silently here, while Unity also logs an error.
            if (routine == null || !owner.gameObject.activeInHierarchy)
            {
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (c.done)
            {
                return;
            }
            if (!more)
            {
                StopCoroutine(c);
                return;
            }
            object wait = c.routine.Current;
            c.yieldFrame = frame;
            c.waitFixed = wait is WaitForFixedUpdate;
            // Any other yield, including a nested Coroutine, gets resumeTime 0 and so resumes on
            // the next frame. Unity instead waits for a yielded Coroutine to finish.
            c.resumeTime = wait is WaitForSeconds seconds ? Time.now + seconds.seconds : 0;
        }

        // After a physics step: the WaitForFixedUpdate ones; after Update: those whose frame or
        // seconds are over (always on a later frame than their yield).
        private static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.waitFixed != fixedStep)
                {
                    continue;
                }
                if (fixedStep || (c.yieldFrame < frame && Time.now >= c.resumeTime))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj != null)
            {
                pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
            }
        }

        private static void DestroyDue()
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                if (pendingDestroys[i].Value <= Time.now)
                {
                    Object obj = pendingDestroys[i].Key;
                    pendingDestroys.RemoveAt(i);
                    i--;
                    DestroyNow(obj);
                }
            }
            Objects.RemoveAll(go => go.destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A Transform passed here matches none of the branches and is dropped silently, while
            // Unity logs an error for it.
            if (obj is GameObject go)
            {
                go.destroyed = true;
                Refresh(go);
                MarkDestroyed(go);
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                RefreshComponent(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // ---- instantiate ----

        internal static GameObject SourceObject(Object original)
        {
            return original is GameObject go ? go : ((Component)original).gameObject;
        }

        // A deep copy of the object and its children, placed at the given world pose under parent;
        // it wakes up (Awake, OnEnable) when active.
        internal static T Clone<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = SourceObject(original);
            Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    foreach (FieldInfo field in SerializedFields(from.GetType()))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(from), map, 0));
                    }
                }
            }
            copy.transform.SetParent(parent, false);
            copy.transform.rotation = rotation;
            copy.transform.position = position;
            Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component from = source.components[i];
                Component to = (Component)Activator.CreateInstance(from.GetType(), true);
                to.owner = copy;
                copy.components.Add(to);
                map[from] = to;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CopyObjects(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        // Serialized fields: public or [SerializeField], not readonly or [NonSerialized], of a type
        // Unity would save.
        private static List<FieldInfo> SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out List<FieldInfo> list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            serializedFields[type] = list;
            return list;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            // Every struct counts as serializable here, while Unity saves only its own structs and
            // those marked [Serializable]. A clone here therefore keeps such a field's value,
            // which Unity would not copy.
            if (t.IsValueType)
            {
                return true;
            }
            bool systemType = t.Namespace != null && t.Namespace.StartsWith("System");
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !systemType
                && !typeof(Delegate).IsAssignableFrom(t);
        }

        // References into the copied hierarchy go to the copies; arrays, lists and [Serializable]
        // classes are copied element by element.
        private static object CopyValue(object value, Dictionary<object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= 10)
            {
                return null;
            }
            object plain = RuntimeHelpers.GetUninitializedObject(t);
            ConstructorInfo constructor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null)
            {
                plain = constructor.Invoke(null);
            }
            foreach (FieldInfo field in SerializedFields(t))
            {
                field.SetValue(plain, CopyValue(field.GetValue(value), map, depth + 1));
            }
            return plain;
        }

        // ---- physics ----

        private static void PhysicsStep(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Joint> joints = new List<Joint>();
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody body)
                    {
                        bodies.Add(body);
                    }
                    else if (c is Joint joint)
                    {
                        joints.Add(joint);
                    }
                    else if (c is Collider collider && collider.enabled)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            HashSet<GameObject> held = new HashSet<GameObject>();
            foreach (Joint joint in joints)
            {
                held.Add(joint.gameObject);
            }
            foreach (Rigidbody body in bodies)
            {
                // An object that has a joint is skipped, so neither gravity nor its velocity moves
                // it and only Hold places it. Unity still lets gravity act on jointed bodies.
                if (!body.isKinematic && !held.Contains(body.gameObject))
                {
                    Move(body, dt);
                }
            }
            HashSet<Joint> done = new HashSet<Joint>();
            foreach (Joint joint in joints)
            {
                Hold(joint, joints, done);
            }
            // Overlaps only send messages. No body is pushed apart, stopped or bounced as Unity's
            // solver would do, so bodies pass through each other here.
            Contacts(colliders);
        }

        private static void Move(Rigidbody body, float dt)
        {
            RigidbodyConstraints k = body.constraints;
            Vector3 v = body.velocity;
            if (body.useGravity)
            {
                v = new Vector3(v.x, v.y + Gravity * dt, v.z);
            }
            v = new Vector3(
                (k & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x,
                (k & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y,
                (k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z);
            body.velocity = v;
            // No drag or angular drag slows the body between steps, unlike Unity, whose bodies
            // have a default angular drag.
            Vector3 w = body.angularVelocity;
            w = new Vector3(
                (k & RigidbodyConstraints.FreezeRotationX) != 0 ? 0f : w.x,
                (k & RigidbodyConstraints.FreezeRotationY) != 0 ? 0f : w.y,
                (k & RigidbodyConstraints.FreezeRotationZ) != 0 ? 0f : w.z);
            body.angularVelocity = w;
            Transform t = body.transform;
            t.position = t.position + v * dt;
            float speed = MathF.Sqrt(QMath.Dot(w, w));
            if (speed > 0f)
            {
                t.rotation = QMath.Mul(QMath.AngleAxis(speed * dt, w), t.rotation);
            }
        }

        // Puts a joint's object back at its linked pose relative to the connected body, after the
        // connected body's own joints (a chain is held from its root).
        private static void Hold(Joint joint, List<Joint> joints, HashSet<Joint> done)
        {
            if (!done.Add(joint))
            {
                return;
            }
            Rigidbody target = joint.connectedBody;
            if (target != null)
            {
                foreach (Joint other in joints)
                {
                    if (other.gameObject == target.gameObject)
                    {
                        Hold(other, joints, done);
                    }
                }
            }
            else
            {
                target = null;
            }
            Vector3 basePosition = target != null ? target.transform.position : new Vector3(0f, 0f, 0f);
            Quaternion baseRotation = target != null ? target.transform.rotation : new Quaternion(0f, 0f, 0f, 1f);
            Transform held = joint.transform;
            Vector3 anchor = joint.connectedAnchor;
            Vector3 linked = joint.linkedAnchor;
            // Anchors are only compared to decide when to relink, and the held pose never uses
            // them. Every joint kind is held rigid like a fixed joint, so nothing swings or
            // springs as it would with Unity's hinge or spring joints.
            bool relink = !joint.linked || !ReferenceEquals(joint.linkedBody, target)
                || joint.linkedAuto != joint.autoConfigureConnectedAnchor
                || anchor.x != linked.x || anchor.y != linked.y || anchor.z != linked.z;
            if (relink)
            {
                Quaternion inverse = QMath.Inverse(baseRotation);
                joint.relativePosition = QMath.Rotate(inverse, held.position - basePosition);
                joint.relativeRotation = QMath.Mul(inverse, held.rotation);
                joint.linked = true;
                joint.linkedBody = target;
                joint.linkedAnchor = anchor;
                joint.linkedAuto = joint.autoConfigureConnectedAnchor;
                return;
            }
            held.rotation = QMath.Mul(baseRotation, joint.relativeRotation);
            held.position = basePosition + QMath.Rotate(baseRotation, joint.relativePosition);
        }

        // Finds the pairs that start or stop overlapping and sends their messages: trigger enters,
        // trigger exits, then collision enters.
        private static void Contacts(List<Collider> colliders)
        {
            int n = colliders.Count;
            Shape[] shapes = new Shape[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = new Shape(colliders[i]);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
            List<(Collider, Collider)> triggerEnters = new List<(Collider, Collider)>();
            List<(Collider, Collider)> triggerExits = new List<(Collider, Collider)>();
            // Only trigger enters, trigger exits and collision enters are tracked. Unlike Unity,
            // no OnTriggerStay, OnCollisionStay or OnCollisionExit is ever sent.
            List<(Collider, Collider)> collisionEnters = new List<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Shape a = shapes[i];
                    Shape b = shapes[j];
                    // Any pair with at least one body counts, kinematic bodies included. Unity
                    // sends no collision messages between a kinematic body and a static or
                    // kinematic one.
                    if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body) || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a.collider, b.collider));
                    if (!contacts.Contains((a.collider, b.collider)))
                    {
                        if (a.collider.isTrigger || b.collider.isTrigger)
                        {
                            triggerEnters.Add((a.collider, b.collider));
                        }
                        else
                        {
                            collisionEnters.Add((a.collider, b.collider));
                        }
                    }
                }
            }
            HashSet<Collider> present = new HashSet<Collider>(colliders, ReferenceEqualityComparer.Instance);
            foreach ((Collider a, Collider b) in contacts)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && present.Contains(a) && present.Contains(b))
                {
                    triggerExits.Add((a, b));
                }
            }
            contacts = now;
            foreach ((Collider a, Collider b) in triggerEnters)
            {
                SendContact(a, "OnTriggerEnter", b);
                SendContact(b, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in triggerExits)
            {
                SendContact(a, "OnTriggerExit", b);
                SendContact(b, "OnTriggerExit", a);
            }
            foreach ((Collider a, Collider b) in collisionEnters)
            {
                Collision withB = new Collision();
                withB.other = b;
                Collision withA = new Collision();
                withA.other = a;
                SendContact(a, "OnCollisionEnter", withB);
                SendContact(b, "OnCollisionEnter", withA);
            }
        }

        // The collider's object gets the message, and so does its body's object when that differs.
        private static void SendContact(Collider self, string message, object arg)
        {
            GameObject first = self.gameObject;
            Rigidbody body = self.AttachedRigidbody();
            GameObject second = body != null && body.gameObject != first ? body.gameObject : null;
            foreach (GameObject go in new[] { first, second })
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        Send(mb, message, arg);
                    }
                }
            }
        }

        // A collider in world space for one physics step: a sphere, or a box with its axes and half
        // sizes; bound is the radius of a sphere around it.
        private sealed class Shape
        {
            internal readonly Collider collider;
            internal readonly Rigidbody body;
            internal readonly Vector3 center;
            internal readonly float bound;
            internal readonly bool sphere;
            internal readonly Vector3[] axes;
            internal readonly float[] half;

            internal Shape(Collider c)
            {
                collider = c;
                body = c.AttachedRigidbody();
                Transform t = c.transform;
                Vector3 scale = t.LossyScale();
                if (c is SphereCollider s)
                {
                    sphere = true;
                    center = t.TransformPoint(s.center);
                    bound = s.radius * MathF.Max(MathF.Abs(scale.x), MathF.Max(MathF.Abs(scale.y), MathF.Abs(scale.z)));
                }
                else if (c is BoxCollider b)
                {
                    center = t.TransformPoint(b.center);
                    Quaternion r = t.rotation;
                    axes = new[] { QMath.Rotate(r, new Vector3(1f, 0f, 0f)), QMath.Rotate(r, new Vector3(0f, 1f, 0f)), QMath.Rotate(r, new Vector3(0f, 0f, 1f)) };
                    half = new[] { MathF.Abs(b.size.x * scale.x) / 2f, MathF.Abs(b.size.y * scale.y) / 2f, MathF.Abs(b.size.z * scale.z) / 2f };
                    bound = MathF.Sqrt(half[0] * half[0] + half[1] * half[1] + half[2] * half[2]);
                }
                else
                {
                    // Only sphere and box colliders are modelled here. Any other collider gets a
                    // negative bound, so Overlap never reports it touching anything, unlike Unity.
                    bound = -1f;
                }
            }
        }

        private static bool Overlap(Shape a, Shape b)
        {
            Vector3 d = b.center - a.center;
            float reach = a.bound + b.bound;
            if (a.bound < 0f || b.bound < 0f || QMath.Dot(d, d) > reach * reach)
            {
                return false;
            }
            if (a.sphere && b.sphere)
            {
                return true;
            }
            if (a.sphere || b.sphere)
            {
                return a.sphere ? SphereBox(a, b) : SphereBox(b, a);
            }
            return BoxBox(a, b);
        }

        private static bool SphereBox(Shape s, Shape box)
        {
            Vector3 d = s.center - box.center;
            float outside = 0f;
            for (int i = 0; i < 3; i++)
            {
                float along = QMath.Dot(d, box.axes[i]);
                float beyond = MathF.Abs(along) - box.half[i];
                if (beyond > 0f)
                {
                    outside += beyond * beyond;
                }
            }
            return outside <= s.bound * s.bound;
        }

        // Separating axis test of two oriented boxes.
        private static bool BoxBox(Shape a, Shape b)
        {
            Vector3 d = b.center - a.center;
            List<Vector3> axes = new List<Vector3>(a.axes);
            axes.AddRange(b.axes);
            foreach (Vector3 u in a.axes)
            {
                foreach (Vector3 w in b.axes)
                {
                    axes.Add(QMath.Cross(u, w));
                }
            }
            foreach (Vector3 axis in axes)
            {
                if (QMath.Dot(axis, axis) < 1e-8f)
                {
                    continue;
                }
                float reach = 0f;
                for (int i = 0; i < 3; i++)
                {
                    reach += a.half[i] * MathF.Abs(QMath.Dot(a.axes[i], axis)) + b.half[i] * MathF.Abs(QMath.Dot(b.axes[i], axis));
                }
                if (MathF.Abs(QMath.Dot(d, axis)) > reach)
                {
                    return false;
                }
            }
            return true;
        }

        // A collider pair, in either order, by identity.
        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
