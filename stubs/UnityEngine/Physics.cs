// Stand-in for the Unity engine's API: physics, colliders, navigation, animation and audio.
// No simulation runs: the components keep their values, movement calls move the transform, ray casts hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Bounds bounds { get { return new Bounds(transform.position, new Vector3(2f * radius, height, 2f * radius)); } }
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;
        bool hasDest;
        public Vector3 destination { get { return hasDest ? dest : transform.position; } set { dest = value; hasDest = true; } }
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return hasDest ? Vector3.Distance(transform.position, dest) : 0f; } }
        public void Stop() { }
        public void Stop(bool stopUpdates) { }
        public void Resume() { }
        public void ResetPath() { hasDest = false; }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public int nameHash { get { return hash; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
    }

    // Keeps the parameters and the state last played; there is no state machine to move on by itself.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        int state;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(int id) { object v; return parameters.TryGetValue(id, out v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void Play(int stateNameHash) { state = stateNameHash; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { hash = state }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
    public class AudioListener : Behaviour { }
}
