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
        readonly HashSet<Collider> inside = new HashSet<Collider>();
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            // the only contact simulated: colliders this controller moves into get OnTriggerEnter(this)
            Bounds b = bounds;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds o = c.bounds;
                // Any enabled overlapping collider counts here, with no trigger flag checked, and
                // only that collider's object gets OnTriggerEnter; Unity sends it only when a
                // trigger collider is involved, sends it to both objects, and sends OnTriggerExit
                // on leaving.
                bool touch = c != this && c.enabled && !(c is CharacterController)
                    && b.min.x <= o.max.x && b.max.x >= o.min.x && b.min.y <= o.max.y && b.max.y >= o.min.y && b.min.z <= o.max.z && b.max.z >= o.min.z;
                if (!touch) inside.Remove(c);
                else if (inside.Add(c)) Engine.Send(c.gameObject, "OnTriggerEnter", this);
            }
            // Always reports None and never blocks the motion, unlike Unity, where Move stops at
            // solid colliders and reports which sides were hit.
            return CollisionFlags.None;
        }
    }

    // Walks straight to its destination at its speed (no mesh, no obstacles), facing where it goes.
    public class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> moving = new List<NavMeshAgent>();
        Vector3 dest;
        bool hasDest, stopped;
        public Vector3 destination
        {
            get { return hasDest ? dest : transform.position; }
            set { dest = value; hasDest = true; stopped = false; if (!moving.Contains(this)) moving.Add(this); }
        }
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        /// <summary>
        /// Always false here, whereas in Unity it is true while a newly set path is still being
        /// computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return hasDest ? Vector3.Distance(transform.position, dest) : 0f; } }
        public void Stop() { stopped = true; }
        public void Stop(bool stopUpdates) { stopped = true; }
        public void Resume() { stopped = false; }
        public void ResetPath() { hasDest = false; }

        // Engine.Tick: each enabled, unstopped agent takes its step
        internal static void MoveAll(float dt)
        {
            foreach (NavMeshAgent a in moving.ToArray())
            {
                if (a.destroyed || !a.hasDest) { moving.Remove(a); continue; }
                if (a.stopped || !a.isActiveAndEnabled) continue;
                Vector3 to = a.dest - a.transform.position;
                to.y = 0f;
                float left = to.magnitude - a.stoppingDistance;
                if (left <= 0f) continue;
                // an agent with a character controller moves through it, so the triggers it walks into see it
                Vector3 step = to.normalized * Mathf.Min(left, a.speed * dt);
                CharacterController cc = a.GetComponent<CharacterController>();
                if (cc != null) cc.Move(step);
                else a.transform.position += step;
                a.transform.LookAt(a.transform.position + to, Vector3.up);
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public int nameHash { get { return hash; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
    }

    // Keeps the parameters and the state last played or triggered.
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
        // no state machine: a trigger plays the state of its name, the controller's clip of that name if it has one, for the
        // clip's length (a second without one), then goes back to the entry state (0); the clip's events are sent on the way
        static readonly List<Animator> playing = new List<Animator>();
        float stateEnd, clipStart;
        AnimationClip clip;
        int fired;
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id)
        {
            parameters[id] = true;
            state = id;
            clip = null;
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (StringToHash(c.name) == id) clip = c;
            clipStart = Time.time;
            stateEnd = clipStart + (clip != null ? clip.length : 1f);
            fired = 0;
            if (clip != null && !playing.Contains(this)) playing.Add(this);
        }
        // Engine.Tick: each playing clip's events whose time has come go to the animator's object as messages
        internal static void FireEvents()
        {
            foreach (Animator a in playing.ToArray())
            {
                while (!a.destroyed && a.clip != null && a.fired < a.clip.events.Count && Time.time - a.clipStart >= a.clip.events[a.fired].time)
                    a.SendMessage(a.clip.events[a.fired++].functionName, SendMessageOptions.DontRequireReceiver);
                if (a.destroyed || a.clip == null || a.fired >= a.clip.events.Count) playing.Remove(a);
            }
        }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void Play(int stateNameHash) { state = stateNameHash; stateEnd = 0f; clip = null; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (stateEnd > 0f && Time.time >= stateEnd) { state = 0; stateEnd = 0f; }
            return new AnimatorStateInfo { hash = state };
        }
        /// <summary>
        /// Always an empty info with hash 0 here, while Unity returns the target state during a
        /// transition.
        /// </summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Stays true until Stop is called, while in Unity it turns false on its own once a
        /// non-looping clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Plays nothing here, while Unity creates a temporary object that plays the clip at that
        /// point and then removes itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
    public class AudioListener : Behaviour { }
}
