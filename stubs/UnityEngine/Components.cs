// Stand-in for the Unity engine's built-in components and art assets. Nothing is drawn or heard: cameras, renderers,
// sprites, sounds, particles and animators hold the values the game sets; 2D bodies move with their velocity.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// Falls back to the first enabled camera when none is tagged MainCamera; Unity returns
        /// null in that case.
        /// </summary>
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? allCameras.FirstOrDefault(); } }
        /// <summary>
        /// Always the same camera as main here; in Unity, current is the camera that is rendering
        /// at that moment and null outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

        // A plain mapping: one world unit is 100 pixels, the world origin at the screen's centre.
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * 100f + Screen.width / 2f, p.y * 100f + Screen.height / 2f, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z); }
        /// <summary>
        /// The ray always points along +z from the mapped point, whatever the camera's position or
        /// rotation; Unity builds the ray from the camera's own projection and transform.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class Renderer : Component
    {
        Material materialValue;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>
        /// Unity's material gives the renderer its own copy of the shared material, while
        /// sharedMaterial is the common asset; here both properties are one object, so changing
        /// either changes both.
        /// </summary>
        public Material material { get { return materialValue ?? (materialValue = new Material((Shader)null)); } set { materialValue = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class LineRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; renderQueue = source.renderQueue; shader = source.shader; mainTexture = source.mainTexture; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get; set; }
        /// <summary>
        /// Only "_Color" is stored, and any other property name is ignored; Unity sets whichever
        /// shader property is named.
        /// </summary>
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get { return new Rect(0, 0, texture?.width ?? 2, texture?.height ?? 2); } }
        /// <summary>
        /// Rect and pivot are ignored, so rect always covers the whole texture, or 2 by 2 with no
        /// texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }
    public class Font : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }
    public class MeshFilter : Component
    {
        Mesh meshValue;
        public Mesh mesh { get { return meshValue ?? (meshValue = new Mesh()); } set { meshValue = value; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        /// <summary>Half the size of the collider's world box, which stays upright (a plain collider is a point).</summary>
        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
        internal virtual Vector2 Center { get { return transform.position; } }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = Center - other.Center, reach = HalfSize + other.HalfSize;
            return Mathf.Abs(d.x) <= reach.x && Mathf.Abs(d.y) <= reach.y;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2f; } }
        internal override Vector2 Center { get { return transform.TransformPoint(offset); } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Vector2(r, r); } }
    }

    /// <summary>A 2D body: each frame it falls with gravity (unless kinematic), moves with its velocity and turns with
    /// its angular velocity, which its drag slows until, below the sleep tolerance, it rests. There are no collisions;
    /// trigger overlaps are Physics2D's.</summary>
    public class Rigidbody2D : Component
    {
        /// <summary>Degrees a second below which a turning body comes to rest.</summary>
        const float AngularSleepTolerance = 2f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float rotation { get { return transform.eulerAngles.z; } set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }
        public bool simulated { get; set; } = true;

        /// <summary>
        /// Divides by mass; Unity divides torque by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque / mass * Time.fixedDeltaTime * Mathf.Rad2Deg; }
        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }

        internal void Simulate(float dt)
        {
            // A kinematic body stays put here; in Unity a kinematic body still moves by its
            // velocity and angular velocity and only ignores gravity and forces.
            if (!simulated || !gameObject.activeInHierarchy || isKinematic) return;
            velocity = (velocity + Physics2D.gravity * gravityScale * dt) * (1f / (1f + dt * drag));
            angularVelocity *= 1f / (1f + dt * angularDrag);
            if (Mathf.Abs(angularVelocity) < AngularSleepTolerance) angularVelocity = 0f;
            transform.position += (Vector3)(velocity * dt);
            rotation += angularVelocity * dt;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        float playedAt = -1f;
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { return playedAt >= 0f && clip != null && (loop || Time.time < playedAt + clip.length); } }
        /// <summary>
        /// Setting time does nothing; in Unity it seeks playback to that point in the clip.
        /// </summary>
        public float time { get { return isPlaying ? Time.time - playedAt : 0f; } set { } }
        public void Play() { playedAt = Time.time; }
        /// <summary>
        /// The delay is ignored and play starts at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Does nothing and leaves isPlaying unchanged; Unity plays the clip over whatever is
        /// already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playedAt = -1f; }
        /// <summary>
        /// Works like Stop, so a later Play restarts from zero; Unity keeps the position and
        /// resumes from there.
        /// </summary>
        public void Pause() { playedAt = -1f; }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get { return playing; } }
        public bool loop { get; set; }
        public float duration { get; set; } = 1f;
        public void Play() { playing = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { playing = false; }
        public void Clear() { }
    }

    public class Animator : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// Only records the state name; no state changes and nothing plays.
        /// </summary>
        public void Play(string stateName) { parameters["state"] = stateName; }
        public void Play(string stateName, int layer) { Play(stateName); }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { return Play(); }
        public void Stop() { isPlaying = false; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }

    /// <summary>A curve of keys, evaluated by straight lines between them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public int length { get { return keys.Length; } }
        /// <summary>
        /// Key tangents are ignored here; Unity's curves pass through each key using its in and out
        /// tangents.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }
}
