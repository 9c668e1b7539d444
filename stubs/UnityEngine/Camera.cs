// Stand-in for Unity's engine: Camera, perspective or orthographic projection between screen pixels and the world.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera tagged MainCamera.
        public static Camera main =>
            EngineHost.objects.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        // A screen point (pixels, origin bottom left) at distance z, in the camera's own space.
        Vector3 View(Vector3 screen, float z)
        {
            float h = HalfHeight(z);
            return new Vector3((screen.x / Screen.width * 2 - 1) * h * aspect, (screen.y / Screen.height * 2 - 1) * h, z);
        }

        Vector3 World(Vector3 view) => transform.position + transform.rotation * view;

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 a = World(View(position, nearClipPlane));
            return new Ray(a, World(View(position, nearClipPlane + 1)) - a);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => World(View(position, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3((v.x / (h * aspect) + 1) / 2 * Screen.width, (v.y / h + 1) / 2 * Screen.height, v.z);
        }
    }
}
