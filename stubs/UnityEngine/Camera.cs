// Stand-in for Unity's Camera: an orthographic camera at its transform, looking along +z, filling the Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Always orthographic and ignores the camera's rotation, unlike Unity, which follows its
        /// projection setting and rotation.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2f * HalfWidth) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2f * HalfWidth,
                c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
    }
}
