// Stand-in for Unity's rendering and animation components (Renderer, Material, Animator and its
// controller asset): they keep their values and run the animator's states; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Shader colours and keywords.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new();
        readonly HashSet<string> keywords = new();

        public Material()
        {
        }

        public Material(Material source)
        {
            colors = new(source.colors);
            keywords = new(source.keywords);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    /// <summary>
    /// Shows its object with its own materials.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private Material[] ownMaterials = { new Material() };

        public Material[] materials => (Material[])ownMaterials.Clone();
    }

    /// <summary>
    /// An animator controller asset, given plainly by the scene: states with a tag, a clip length,
    /// an animation event sent at the clip's end and the state that follows; triggers that lead
    /// from one state to another. The first state is the entry state.
    /// </summary>
    public class RuntimeAnimatorController
    {
        internal readonly List<(string name, string tag, float length, string endEvent, string next)> states = new();
        internal readonly List<(string from, string trigger, string to)> transitions = new();

        public RuntimeAnimatorController State(string name, string tag = "", float length = 0, string endEvent = null, string next = null)
        {
            states.Add((name, tag, length, endEvent, next));
            return this;
        }

        public RuntimeAnimatorController Transition(string from, string trigger, string to)
        {
            transitions.Add((from, trigger, to));
            return this;
        }
    }

    /// <summary>
    /// The state that an animator is in.
    /// </summary>
    public struct AnimatorStateInfo
    {
        internal string tag;

        public bool IsTag(string tag) => this.tag == tag;
    }

    /// <summary>
    /// Keeps parameters and plays its controller's states; a trigger stays set until a transition
    /// uses it.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, float> floats = new();
        readonly Dictionary<string, bool> bools = new();
        string state;
        float stateTime;

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetTrigger(string name) => bools[name] = true;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { tag = Current().tag };
        }

        (string name, string tag, float length, string endEvent, string next) Current()
        {
            var states = runtimeAnimatorController.states;
            return states.FirstOrDefault(s => s.name == state, states[0]);
        }

        internal void Step(float deltaTime)
        {
            if (runtimeAnimatorController == null) return;
            foreach (var transition in runtimeAnimatorController.transitions)
                if (transition.from == Current().name && GetBool(transition.trigger))
                {
                    bools[transition.trigger] = false;
                    state = transition.to;
                    stateTime = 0;
                    break;
                }
            var current = Current();
            stateTime += deltaTime;
            if (current.length > 0 && stateTime >= current.length)
            {
                state = current.next;
                stateTime = 0;
                if (current.endEvent != null) Engine.Send(gameObject, current.endEvent);
            }
        }
    }
}
