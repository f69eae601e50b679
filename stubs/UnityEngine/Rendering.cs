// Stand-in for the Unity engine, written from the scripts' calls: rendering and sound keep their
// state only, for a host to read; nothing is drawn or heard.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public bool mute;
        public void PlayOneShot(AudioClip _clip)
        {
        }
    }

    /// <summary>An orthographic camera looking down z at its own x, y.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 _screen)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Vector3(transform.position.x + (_screen.x - Screen.width / 2f) * unitsPerPixel,
                transform.position.y + (_screen.y - Screen.height / 2f) * unitsPerPixel);
        }
    }
}
