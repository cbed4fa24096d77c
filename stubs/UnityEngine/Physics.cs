// Stand-in for the Unity engine: rigid bodies, sphere and box colliders, collisions and joints (plain physics).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    // Moves by its velocity each physics step unless kinematic; nothing bounces.
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        private Vector3 linearVelocity;
        private Vector3 spin;

        public Vector3 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; }
        }

        // Radians per second about each world axis.
        public Vector3 angularVelocity
        {
            get { return spin; }
            set { spin = value; }
        }

        // The body is taken as a unit-inertia solid of its mass.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            float scale = mode == ForceMode.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            spin = spin + torque * scale;
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool enabledFlag = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        // The nearest Rigidbody on this object or a parent.
        internal Rigidbody AttachedRigidbody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                if (body != null)
                {
                    return body;
                }
            }
            return null;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    // What OnCollisionEnter receives: the other collider, and its body's object when it has one.
    public class Collision
    {
        internal Collider other;

        public GameObject gameObject
        {
            get
            {
                Rigidbody body = other.AttachedRigidbody();
                return body != null ? body.gameObject : other.gameObject;
            }
        }
    }

    // A plain rigid link: while it exists its body keeps the pose it had relative to connectedBody
    // (or to the world when none) when linked; changing connectedBody or an anchor re-links it.
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        internal bool linked;
        internal Rigidbody linkedBody;
        internal Vector3 linkedAnchor;
        internal bool linkedAuto;
        internal Vector3 relativePosition;
        internal Quaternion relativeRotation;
    }

    public class SpringJoint : Joint
    {
        public float spring = 10f;
        public float tolerance = 0.025f;
    }

    public class CharacterJoint : Joint
    {
    }
}
