// Stand-in for the Unity engine: Transform (position, rotation and scale in a parent hierarchy) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 localPositionValue;
        [SerializeField] private Quaternion localRotationValue = new Quaternion(0f, 0f, 0f, 1f);
        [SerializeField] private Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = QMath.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : QMath.Mul(parentTransform.rotation, localRotationValue); }
            set { localRotation = parentTransform == null ? value : QMath.Mul(QMath.Inverse(parentTransform.rotation), value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Assigning keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Enumerates a copy of the children, so reparenting them inside a foreach can't upset the
        /// loop; Unity's own enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Turns by Euler angles about the object's own axes.
        public void Rotate(Vector3 eulers)
        {
            localRotation = QMath.Mul(localRotationValue, Quaternion.Euler(eulers));
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.x != 0f || direction.y != 0f || direction.z != 0f)
            {
                rotation = QMath.LookRotation(direction, new Vector3(0f, 1f, 0f));
            }
        }

        /// <summary>
        /// Internal here, while Unity's SetParent(Transform, bool) is public.
        /// </summary>
        internal void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale();
            bool wasActive = owner.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                Vector3 parentScale = newParent == null ? new Vector3(1f, 1f, 1f) : newParent.LossyScale();
                localScaleValue = QMath.Divide(worldScale, parentScale);
                rotation = worldRotation;
                position = worldPosition;
            }
            if (wasActive != owner.activeInHierarchy)
            {
                Engine.Refresh(owner);
            }
        }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal here but public in Unity.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPositionValue + QMath.Rotate(localRotationValue, QMath.Multiply(localScaleValue, point));
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return QMath.Divide(QMath.Rotate(QMath.Inverse(localRotationValue), local - localPositionValue), localScaleValue);
        }

        /// <summary>
        /// Unity offers this as the public lossyScale property; here it is an internal method.
        /// </summary>
        internal Vector3 LossyScale()
        {
            return parentTransform == null ? localScaleValue : QMath.Multiply(parentTransform.LossyScale(), localScaleValue);
        }

        // AddComponent<RectTransform>() turns the object's Transform into a RectTransform, as in Unity.
        internal RectTransform ReplaceWithRect()
        {
            RectTransform rect = new RectTransform();
            rect.owner = owner;
            rect.localPositionValue = localPositionValue;
            rect.localRotationValue = localRotationValue;
            rect.localScaleValue = localScaleValue;
            rect.parentTransform = parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            }
            foreach (Transform child in children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            owner.components[0] = rect;
            destroyed = true;
            return rect;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }
    }

    // Rotation and scale arithmetic the hierarchy, physics and camera need.
    internal static class QMath
    {
        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        internal static Quaternion Normalize(Quaternion q)
        {
            float n = System.MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (n == 0f || float.IsNaN(n))
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        internal static Quaternion AngleAxis(float radians, Vector3 axis)
        {
            float length = System.MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (length == 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            float s = System.MathF.Sin(radians / 2f) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, System.MathF.Cos(radians / 2f));
        }

        // The rotation whose z axis points along forward, with y as near to up as it can be.
        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 z = Unit(forward);
            Vector3 x = Unit(Cross(up, z));
            if (x.x == 0f && x.y == 0f && x.z == 0f)
            {
                x = Unit(Cross(new Vector3(0f, 0f, 1f), z));
                if (x.x == 0f && x.y == 0f && x.z == 0f)
                {
                    x = new Vector3(1f, 0f, 0f);
                }
            }
            Vector3 y = Cross(z, x);
            float trace = x.x + y.y + z.z;
            Quaternion q;
            if (trace > 0f)
            {
                float s = System.MathF.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s, s / 4f);
            }
            else if (x.x > y.y && x.x > z.z)
            {
                float s = System.MathF.Sqrt(1f + x.x - y.y - z.z) * 2f;
                q = new Quaternion(s / 4f, (y.x + x.y) / s, (z.x + x.z) / s, (y.z - z.y) / s);
            }
            else if (y.y > z.z)
            {
                float s = System.MathF.Sqrt(1f + y.y - x.x - z.z) * 2f;
                q = new Quaternion((y.x + x.y) / s, s / 4f, (z.y + y.z) / s, (z.x - x.z) / s);
            }
            else
            {
                float s = System.MathF.Sqrt(1f + z.z - x.x - y.y) * 2f;
                q = new Quaternion((z.x + x.z) / s, (z.y + y.z) / s, s / 4f, (x.y - y.x) / s);
            }
            return Normalize(q);
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Unit(Vector3 v)
        {
            float length = System.MathF.Sqrt(Dot(v, v));
            return length > 1e-6f ? new Vector3(v.x / length, v.y / length, v.z / length) : new Vector3(0f, 0f, 0f);
        }

        internal static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // Component-wise division; a zero scale divides to zero instead of infinity.
        internal static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
