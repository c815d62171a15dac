// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt here).
// Orthographic mapping only (rotation ignored): the screen is pixelWidth x pixelHeight (host-settable, default
// 1920x1080), its centre shows the camera's position, and orthographicSize world units span half its height:
// screen = (world - camera.position) * pixelHeight / (2 * orthographicSize) + screen centre.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get; set; } = 1920;
        public int pixelHeight { get; set; } = 1080;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main =>
            LiveComponents.Of<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        float PixelsPerUnit => pixelHeight / (2f * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = transform.position;
            var k = PixelsPerUnit;
            return new Vector3((position.x - c.x) * k + pixelWidth / 2f, (position.y - c.y) * k + pixelHeight / 2f,
                position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            var k = PixelsPerUnit;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) / k, c.y + (position.y - pixelHeight / 2f) / k,
                c.z + position.z);
        }

        internal Rect ViewRect
        {
            get
            {
                var c = transform.position;
                var h = orthographicSize;
                return new Rect(c.x - h * aspect, c.y - h, 2f * h * aspect, 2f * h);
            }
        }
    }
}
