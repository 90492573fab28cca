// Stand-in for UnityEngine.Camera: main is the first active camera tagged MainCamera; projection is a plain
// perspective (vertical fieldOfView, looking along the Transform's forward) onto the Screen (750 x 1334).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                foreach (Component c in Messages.components)
                {
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled && cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // Pixels per unit at depth 1.
        float Focal { get { return Screen.height * 0.5f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // x, y in pixels from the bottom left; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal / v.z;
            return new Vector3(Screen.width * 0.5f + v.x * f, Screen.height * 0.5f + v.y * f, v.z);
        }

        // From the near plane through the pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = new Vector3((position.x - Screen.width * 0.5f) / Focal, (position.y - Screen.height * 0.5f) / Focal, 1f);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * (d * nearClipPlane), r * d);
        }
    }
}
