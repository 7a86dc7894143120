// Stand-in for the Unity engine (headless host): assets and plain-data engine components.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop here, while in Unity it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Dictionary<int, float> floats = new Dictionary<int, float>();
        public Dictionary<int, bool> bools = new Dictionary<int, bool>();
        public string currentState;

        internal override void AfterCopy()
        {
            floats = new Dictionary<int, float>(floats);
            bools = new Dictionary<int, bool>(bools);
        }

        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            // The state changes at once and the duration, layer and offset are ignored, while
            // Unity blends over the given normalized duration.
            currentState = stateName;
        }
        public void Play(string stateName) { currentState = stateName; }

        // FNV-1a, 32 bits.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name ?? "") { hash ^= c; hash *= 16777619; }
            return (int)hash;
        }
    }

    public struct AnimatorStateInfo { }

    public class AnimationEvent
    {
        public int intParameter;
        public float floatParameter;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }

        /// <summary>
        /// Velocity changes at once even when isKinematic is set; Unity applies the force in the
        /// next physics step and ignores it on kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider { }

    public class Camera : Behaviour { }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }
}
