// Stand-in for Unity's assets and built-in components: Material, Sprite, AudioClip, SpriteRenderer, LineRenderer,
// ParticleSystem, Animator and AudioSource. Nothing is drawn or heard; each keeps the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;
        public Material(string name, Color color) { this.name = name; this.color = color; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Behaviour
    {
        public Material material;
        public string sortingLayerName;
        public int sortingOrder;
        public bool useWorldSpace;
        public float startWidth, endWidth;
        Vector3[] points = new Vector3[0];

        [System.Obsolete] public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        [System.Obsolete] public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
        public int positionCount { get { return points.Length; } }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Seconds that one Play lasts.</summary>
        public float duration = 1f;
        [System.Obsolete] public Color startColor = Color.white;
        [System.Obsolete] public float startLifetime = 1f;
        float stopTime = -1f;

        public void Play() { stopTime = Engine.time + duration; }
        /// <summary>
        /// Turns true once duration has passed after Play, ignoring looping and particle lifetimes;
        /// a Unity ParticleSystem stays playing while it loops or while particles are alive.
        /// </summary>
        public bool isStopped { get { return Engine.time >= stopTime; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, (string message, float length)> clips = new Dictionary<string, (string, float)>();
        public string lastTrigger;

        /// <summary>Scene set-up: the clip a trigger plays ends by sending the message to this object.</summary>
        public void Tie(string trigger, string message, float length) { clips[trigger] = (message, length); }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (!clips.TryGetValue(name, out var clip)) return;
            Engine.After(clip.length, () =>
            {
                if (!destroyed && gameObject.activeInHierarchy) gameObject.SendMessage(clip.message);
            });
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying;
        /// <summary>The last clip played, one-shots included.</summary>
        public AudioClip lastPlayed;

        /// <summary>
        /// isPlaying stays true until Pause, even for a clip that does not loop; in Unity it turns
        /// false when such a clip ends.
        /// </summary>
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { lastPlayed = oneShot; }
    }
}
