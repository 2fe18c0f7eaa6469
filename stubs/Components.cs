// Stand-in for the Unity engine's components and assets that the game touches (Rigidbody,
// colliders, Camera, Light, renderers, Mesh, Material, Texture, ParticleEmitter, audio, Animation,
// GUIText), written from the game's calls. They keep their state and do the plain work the calls
// imply: no rendering, no audio output, no real physics solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        public float maxAngularVelocity = 7;
        public bool useConeFriction;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        /// <summary>No rotation is simulated, so the force acts on the velocity alone.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float fieldOfView = 60;
        /// <summary>
        /// The aspect starts here at a fixed 480 by 854 ratio. Unity instead derives a camera's
        /// aspect from the screen or render target size.
        /// </summary>
        public float aspect = 480f / 854f;
        public Color backgroundColor;
        public float depth;
        public CameraClearFlags clearFlags;
        public float farClipPlane = 1000;
        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        /// <summary>The first enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return all.FirstOrDefault(c => !c.destroyed && c.enabledSelf && !c.go.template && c.go.activeSelf && c.go.tag == "MainCamera"); }
        }
    }

    public class Light : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Vector2 pixelOffset;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// In this stub the string becomes the material's name. Unity's string constructor took
        /// shader source text instead.
        /// </summary>
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Texture mainTexture { get { textures.TryGetValue("_MainTex", out Texture t); return t; } set { textures["_MainTex"] = value; } }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { colors.TryGetValue(propertyName, out Color c); return c; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        [NonSerialized] bool owned;
        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!owned && shared != null) shared = new Material(shared);
                owned = true;
                return shared;
            }
            set { shared = value; owned = true; }
        }
        public Material sharedMaterial { get { return shared; } set { shared = value; owned = false; } }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] vertices_ = new Vector3[0], normals_ = new Vector3[0];
        Vector4[] tangents_ = new Vector4[0];
        Color[] colors_ = new Color[0];
        Vector2[] uv_ = new Vector2[0];
        int[] triangles_ = new int[0];
        public Vector3[] vertices { get { return (Vector3[])vertices_.Clone(); } set { vertices_ = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])normals_.Clone(); } set { normals_ = (Vector3[])value.Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])tangents_.Clone(); } set { tangents_ = (Vector4[])value.Clone(); } }
        public Color[] colors { get { return (Color[])colors_.Clone(); } set { colors_ = (Color[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uv_.Clone(); } set { uv_ = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])triangles_.Clone(); } set { triangles_ = (int[])value.Clone(); } }
        public void Clear()
        {
            vertices_ = normals_ = new Vector3[0]; tangents_ = new Vector4[0];
            colors_ = new Color[0]; uv_ = new Vector2[0]; triangles_ = new int[0];
        }
        internal Mesh Copy()
        {
            return new Mesh { name = name, vertices_ = vertices_, normals_ = normals_, tangents_ = tangents_, colors_ = colors_, uv_ = uv_, triangles_ = triangles_ };
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        [NonSerialized] bool owned;
        /// <summary>This filter's own mesh: a copy of the shared one, or a new one, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!owned) shared = shared != null ? shared.Copy() : new Mesh();
                owned = true;
                return shared;
            }
            set { shared = value; owned = true; }
        }
        public Mesh sharedMesh { get { return shared; } set { shared = value; owned = false; } }
    }

    public struct Particle
    {
        public Vector3 position, velocity;
        public float size, rotation, angularVelocity, energy;
        public Color color;
    }

    /// <summary>Particles move by their velocity and age by their energy; emits on its own while emit is set.</summary>
    public class ParticleEmitter : Behaviour
    {
        public bool emit = true;
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
        public bool rndRotation;
        public float angularVelocity, rndAngularVelocity;
        [NonSerialized] List<Particle> live = new List<Particle>();
        [NonSerialized] float toEmit;

        public Particle[] particles { get { return live.ToArray(); } set { live = value.Where(p => p.energy > 0).ToList(); } }

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
        {
            live.Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color, rotation = rotation, angularVelocity = angularVelocity });
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!enabledSelf) return;
            for (int i = 0; i < live.Count; i++)
            {
                Particle p = live[i];
                p.energy -= deltaTime;
                p.position += p.velocity * deltaTime;
                p.rotation += p.angularVelocity * deltaTime;
                live[i] = p;
            }
            live.RemoveAll(p => p.energy <= 0);
            if (!emit) { toEmit = 0; return; }
            toEmit += Random.Range(minEmission, maxEmission) * deltaTime;
            for (; toEmit >= 1; toEmit--)
            {
                Vector3 rnd = new Vector3(Random.Range(-rndVelocity.x, rndVelocity.x), Random.Range(-rndVelocity.y, rndVelocity.y), Random.Range(-rndVelocity.z, rndVelocity.z));
                Emit(transform.position, transform.TransformDirection(localVelocity) + worldVelocity + rnd, Random.Range(minSize, maxSize),
                    Random.Range(minEnergy, maxEnergy), Color.white, rndRotation ? Random.value * 360 : 0, angularVelocity + Random.Range(-rndAngularVelocity, rndAngularVelocity));
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Keeps the play position: time runs while playing, Pause keeps it, Stop rewinds.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float position;

        public bool isPlaying { get { return playing && !paused; } }
        public float time { get { return position; } set { position = value; } }
        public void Play()
        {
            if (!paused) position = 0;
            playing = true;
            paused = false;
        }
        public void Stop() { playing = paused = false; position = 0; }
        public void Pause() { if (playing) paused = true; }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!isPlaying || clip == null) return;
            position += Time.frameTime;
            if (position < clip.length) return;
            if (loop && clip.length > 0) position %= clip.length;
            else Stop();
        }
    }

    /// <summary>Plays a placeholder clip of half a second.</summary>
    public class Animation : Behaviour
    {
        const float clipLength = 0.5f;
        [NonSerialized] float remaining;
        public bool isPlaying { get { return remaining > 0; } }
        /// <summary>
        /// Always reports success and plays the half-second placeholder. Unity's Animation.Play
        /// returns false when there is no default clip.
        /// </summary>
        public bool Play() { remaining = clipLength; return true; }
        internal override void EngineUpdate(float deltaTime) { if (remaining > 0) remaining -= deltaTime; }
    }
}
