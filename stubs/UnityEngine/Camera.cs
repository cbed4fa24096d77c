// Stand-in for the Unity engine: Camera (perspective projection over a 1080 x 1920 portrait screen).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Vertical field of view in degrees.
        public float fieldOfView = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return 1080; }
        }

        public int pixelHeight
        {
            get { return 1920; }
        }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = QMath.Rotate(QMath.Inverse(transform.rotation), position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * halfWidth, (position.y / pixelHeight * 2f - 1f) * halfHeight, position.z);
            return transform.position + QMath.Rotate(transform.rotation, local);
        }

        private float HalfHeightAt(float distance)
        {
            return distance * System.MathF.Tan(fieldOfView * System.MathF.PI / 360f);
        }
    }
}
