// Stand-in for the Unity engine's assets and built-in components (UnityEngine: Sprite, Texture2D,
// Animator, ParticleSystem, AudioSource, AudioClip, Rigidbody2D, Camera). Plain C#: they hold the
// state the game's scripts set and read; nothing is drawn, simulated or heard. Not Unity's code.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>World size is the pixel size over pixels per unit: 128 px at 100 is 1.28 units.</summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) => state == name;
    }

    /// <summary>Holds the state it plays; its time runs on in Update at speed, while enabled.</summary>
    public class Animator : MonoBehaviour
    {
        public float speed = 1f;
        AnimatorStateInfo current;

        public void Play(string stateName) => Play(stateName, 0, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;

        void Update()
        {
            current.normalizedTime += Time.deltaTime * speed;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Emit(int count) { particleCount += count; }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
    }

    /// <summary>Looks straight at the scene: screen x and y are world x and y.</summary>
    public class Camera : Behaviour
    {
        static Camera s_Main;
        public static Camera main => s_Main ?? (s_Main = new Camera());
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}
