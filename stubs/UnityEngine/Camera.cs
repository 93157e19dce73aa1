// Stand-in for UnityEngine.Camera: Camera.main is the first enabled camera tagged MainCamera on an active object;
// screen and world points map one to one.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.components)
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled && cam.tag == "MainCamera") return cam;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
