// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts call.
// Nothing is drawn or heard: values are kept so that the host can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject o in Host.objects)
                {
                    if (o.inScene && o.activeInHierarchy && o.tag == "MainCamera") return o.GetComponent<Camera>();
                }
                return null;
            }
        }

        public int pixelWidth { get { return 1280; } }
        public int pixelHeight { get { return 720; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x - pixelWidth / 2f) * unit, at.y + (p.y - pixelHeight / 2f) * unit, at.z + p.z);
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>
    /// Keeps the parameters that scripts set; a trigger counts how often it was set.
    /// </summary>
    public class Animator : Behaviour
    {
        // No clips play: every state lasts as long as a placeholder clip, half a second.
        private const float stateLength = 0.5f;

        [System.NonSerialized] private Dictionary<string, object> values = new Dictionary<string, object>();

        public IEnumerable<KeyValuePair<string, object>> parameterValues { get { return values; } }

        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = triggerCount(name) + 1; }
        public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool && (bool)v; }
        private int triggerCount(string name) { return values.TryGetValue(name, out object v) && v is int ? (int)v : 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { length = stateLength }; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake;
        private bool playing;
        private bool paused;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }

        internal override void onAwake() { if (playOnAwake) Play(); }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        private bool emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// A view of the system: setting it writes through to the system.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }
}
