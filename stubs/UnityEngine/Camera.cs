// Stand-in for the engine: a camera that only maps points. The mapping is orthographic: the screen
// shows 10 world units from bottom to top, centred on the camera's position, laid
// along its right and up axes; a screen point's z is the distance along its forward axis.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float UnitsPerPixel
        {
            get { return 10f / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            return t.position
                + t.right * ((position.x - Screen.width * 0.5f) * UnitsPerPixel)
                + t.up * ((position.y - Screen.height * 0.5f) * UnitsPerPixel)
                + t.forward * position.z;
        }

        /// <summary>The inverse of ScreenToWorldPoint (for the host, which turns world points into touches).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = transform.InverseTransformDirection(position - transform.position);
            return new Vector3(d.x / UnitsPerPixel + Screen.width * 0.5f, d.y / UnitsPerPixel + Screen.height * 0.5f, d.z);
        }
    }
}
