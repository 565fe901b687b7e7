// Stand-in for the Unity engine's built-in components (Renderer, Animation, AudioSource, Camera, Light, ParticleSystem,
// Rigidbody, colliders, Cloth, GUIText, GUITexture) and Physics queries: plain state holders, no rendering or simulation;
// raycasts test colliders' world bounds, cameras project with the real maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool enabledValue = true;
        public Material sharedMaterial;
        /// <summary>
        /// This stub keeps a single material: the getter gives an array of at most one, and the
        /// setter keeps only the array's first entry, unlike Unity, which keeps every material of
        /// the array.
        /// </summary>
        public Material[] sharedMaterials { get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; } set { sharedMaterial = value.FirstOrDefault(); } }
        Material instance;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

        /// <summary>This renderer's own copy of its shared material, made on first use, as Unity makes it.</summary>
        public Material material
        {
            get
            {
                if (instance == null || instance != sharedMaterial)
                {
                    instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    sharedMaterial = instance;
                }
                return instance;
            }
            set { sharedMaterial = instance = value; }
        }

    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public class AnimationState
    {
        public static implicit operator bool(AnimationState s) { return s != null; }

        public string name;
        public AnimationClip clip;
        public float time, speed = 1f, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;

        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    /// <summary>Clips by name with a length; Play starts one, and it stops when its time has run.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (string.IsNullOrEmpty(clip.name)) clip.name = newName;
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
            if (this.clip == null) this.clip = clip;
        }

        public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

        public int GetClipCount() { return states.Count; }

        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        public bool isPlaying { get { return states.Any(s => s.enabled); } }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states) if (s != state) Halt(s);
            if (!state.enabled && state.speed < 0f && state.time <= 0f) state.time = state.length;
            state.enabled = true;
            return true;
        }

        public void Stop() { foreach (AnimationState s in states) Halt(s); }

        static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; }

        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

        /// <summary>
        /// Sample does nothing in this stub, unlike Unity, which applies the current state of the
        /// enabled animations to the object at once.
        /// </summary>
        public void Sample() { }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in states.Where(s => s.enabled).ToList())
            {
                float was = s.time;
                s.time += dt * s.speed;
                foreach (var e in s.clip.events)
                    if (Mathf.Min(was, s.time) < e.Key && e.Key <= Mathf.Max(was, s.time)) gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                bool ended = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
                if (!ended) continue;
                if (mode == WrapMode.Loop && s.length > 0f) s.time = Mathf.Repeat(s.time, s.length);
                else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
                else Halt(s);
            }
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, mute, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        float startedAt = float.NaN, length;

        /// <summary>True from Play or PlayOneShot until Stop, or until the clip's length has run when not looping.</summary>
        public bool isPlaying { get { return !float.IsNaN(startedAt) && ((loop && clip != null) || Time.time - startedAt < length); } }

        public void Play() { Start(clip); }

        public void PlayOneShot(AudioClip oneShot) { Start(oneShot); }

        /// <summary>
        /// The volume scale is ignored in this stub, unlike Unity, which scales the one shot's
        /// volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { Start(oneShot); }

        void Start(AudioClip played)
        {
            if (played == null) return;
            startedAt = Time.time;
            length = Mathf.Max(played.length, PlayerLoop.FrameTime / 2f);
        }

        public void Stop() { startedAt = float.NaN; }

        /// <summary>
        /// Pause works as Stop in this stub, clearing the start time, unlike Unity, which keeps the
        /// playback position so that UnPause can resume from it.
        /// </summary>
        public void Pause() { startedAt = float.NaN; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.Live())
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        Vector2 HalfExtents(float depthAlong)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depthAlong;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(local.z);
            if (half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * half.x) + 0.5f, local.y / (2f * half.y) + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
        }
    }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// The argument is ignored here: only this system is marked as playing, unlike Unity, which
        /// also plays the child systems when it is true.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    /// <summary>No simulation: forces change the stored velocities as one step of the physics would.</summary>
    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocities are only stored in this stub and never move the transform, unlike Unity,
        /// whose physics step moves the body by them.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public int solverIterations = 6;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.VelocityChange: return force;
                case ForceMode.Impulse: return force / mass;
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                default: return force * Time.fixedDeltaTime / mass;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += Change(torque, mode); }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { AddRelativeTorque(new Vector3(x, y, z), mode); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = d.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(d.normalized * explosionForce * falloff, mode);
        }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        [SerializeField] bool enabledValue = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }

        internal virtual float DistanceTo(Vector3 point) { return float.PositiveInfinity; }
    }

    /// <summary>Tested by its world-space bounds (the box's eight corners through the transform).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        /// <summary>
        /// The box is tested by the axis-aligned bounds of its eight world corners, so a rotated
        /// box covers more space here than it does in Unity, which tests the oriented box itself.
        /// </summary>
        void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                for (int a = 0; a < 3; a++) { min[a] = Mathf.Min(min[a], w[a]); max[a] = Mathf.Max(max[a], w[a]); }
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Bounds(out Vector3 min, out Vector3 max);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int a = 0; a < 3; a++)
            {
                float o = ray.origin[a], d = ray.direction[a];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < min[a] || o > max[a]) { distance = 0f; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (min[a] - o) / d, t2 = (max[a] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; axis = a; }
                far = Mathf.Min(far, t2);
            }
            normal = Vector3.zero;
            normal[axis] = ray.direction[axis] > 0f ? -1f : 1f;
            // A ray starting inside the box gives a hit at distance 0 in this stub, unlike Unity,
            // whose raycasts do not detect colliders that contain the ray's origin.
            distance = Mathf.Max(near, 0f);
            return near <= far && far >= 0f;
        }

        internal override float DistanceTo(Vector3 point)
        {
            Bounds(out Vector3 min, out Vector3 max);
            Vector3 closest = new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
            return Vector3.Distance(point, closest);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            distance = 0f;
            normal = Vector3.zero;
            if (disc < 0f) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f) t = -b + Mathf.Sqrt(disc);
            if (t < 0f) return false;
            // A ray starting inside the sphere gives a hit at distance 0 in this stub, unlike
            // Unity, whose raycasts do not detect colliders that contain the ray's origin.
            distance = q <= 0f ? 0f : t;
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }

        internal override float DistanceTo(Vector3 point)
        {
            return Mathf.Max(0f, Vector3.Distance(point, transform.TransformPoint(center)) - WorldRadius);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    /// <summary>Queries against enabled colliders' world bounds; no simulation.</summary>
    public static class Physics
    {
        const int DefaultRaycastLayers = ~4;

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in GameObject.Live())
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (Collider c in go.GetComponents(typeof(Collider)))
                        if (c.enabled) yield return c;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
                if (c.Intersect(ray, out float d, out Vector3 n) && d <= distance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = n });
            // Hits come sorted by distance in this stub, whereas Unity's RaycastAll gives them in
            // no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => c.DistanceTo(position) <= radius).ToArray();
        }
    }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration;
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }
}
