// Stand-in for UnityEngine (animation holders): Animator keeps its parameters, its state reports finished; ParticleSystem.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string name) => state != null && (name == state || name.EndsWith("." + state));
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        string state;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        // A trigger is a bool that stays set until reset (nothing consumes it here).
        public void SetTrigger(string name) => bools[name] = true;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state, normalizedTime = 1f };
    }

    public class ParticleSystem : Component { }
}
