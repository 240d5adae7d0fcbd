// Stand-in for the Unity engine: RuntimeAnimatorController, the state graph an Animator runs, read from a plain JSON asset
// (JsonUtility rules; Resources.Load<RuntimeAnimatorController>("Animators/Window") reads Assets/Resources/Animators/Window.json):
//   {"parameters":[{"name":"Id","type":"Int","value":5}],                    <- optional defaults (Int, Float, Bool)
//    "layers":[{"name":"Base Layer","defaultState":"CloseLoop",               <- defaultState: else the first state
//      "states":[{"name":"CloseLoop","length":1,"loop":true,"tag":"Hidden"},{"name":"Open","length":0.3}],   <- length in seconds
//      "transitions":[{"from":"CloseLoop","to":"Open","conditions":[{"parameter":"Open"}]},
//                     {"from":"Open","to":"OpenLoop","exitTime":1},
//                     {"from":"Any State","to":"CloseLoop","canTransitionToSelf":false,"conditions":[{"parameter":"ForceClose"}]}]}]}
// A transition fires once all its conditions hold (mode If / IfNot: a bool or trigger is set / not set; Greater, Less,
// Equals, NotEqual: an int or float against "threshold") and, when it has an exitTime (>= 0), the state's normalized time
// has reached it; one with neither is ignored. Any State transitions are tried first, then the state's, in file order.
// Transitions are instant (no blending); firing one uses up its triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        const string AnyState = "Any State";
        [Serializable] internal class Graph { public Parameter[] parameters = { }; public Layer[] layers = { }; }
        [Serializable] internal class Parameter { public string name, type; public float value; }
        [Serializable] internal class Layer
        {
            public string name = "Base Layer", defaultState; public State[] states = { }; public Transition[] transitions = { };
            [NonSerialized] internal State start;
        }
        [Serializable] internal class State
        {
            public string name, tag; public float length = 1f; public bool loop;
            [NonSerialized] internal int full, shortHash, tagHash;
        }
        [Serializable] internal class Transition
        {
            public string from, to; public float exitTime = -1f; public bool canTransitionToSelf = true; public Condition[] conditions = { };
            [NonSerialized] internal State target;
        }
        [Serializable] internal class Condition { public string parameter, mode = "If"; public float threshold; [NonSerialized] internal int id; }

        internal Graph m_Graph;

        internal static RuntimeAnimatorController FromJson(string name, string json)
        {
            var g = JsonUtility.FromJson<Graph>(json);
            foreach (var l in g.layers)
            {
                State Find(string s) => l.states.FirstOrDefault(x => x.name == s) ?? throw new FormatException($"Animator controller '{name}': no state {s} in {l.name}");
                foreach (var s in l.states) { s.full = Animator.StringToHash(l.name + "." + s.name); s.shortHash = Animator.StringToHash(s.name); s.tagHash = Animator.StringToHash(s.tag ?? ""); }
                l.start = l.defaultState != null ? Find(l.defaultState) : l.states.FirstOrDefault() ?? throw new FormatException($"Animator controller '{name}': {l.name} has no state");
                foreach (var t in l.transitions)
                {
                    t.target = Find(t.to);
                    if (t.from != AnyState) Find(t.from);
                    foreach (var c in t.conditions) c.id = Animator.StringToHash(c.parameter);
                }
                l.transitions = l.transitions.OrderBy(t => t.from == AnyState ? 0 : 1).ToArray();
            }
            return new RuntimeAnimatorController { m_Graph = g, name = name };
        }
        internal static bool From(Transition t, State s) => t.from == s.name || (t.from == AnyState && (t.canTransitionToSelf || t.target != s));
    }

    public partial class Animator
    {
        RuntimeAnimatorController m_Controller;
        [NonSerialized] RuntimeAnimatorController.State[] m_States;
        [NonSerialized] float[] m_Times;
        readonly HashSet<int> m_Triggers = new HashSet<int>();

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set { m_Controller = value; m_States = null; } }

        // The running graph (null without a controller); a new controller or a disable starts it in its default states.
        RuntimeAnimatorController.Graph Graph
        {
            get
            {
                if (m_Controller == null) return null;
                var g = m_Controller.m_Graph;
                if (m_States == null)
                {
                    m_States = g.layers.Select(l => l.start).ToArray();
                    m_Times = new float[m_States.Length];
                    foreach (var p in g.parameters)
                        if (p.type != "Trigger") m_Params[StringToHash(p.name)] = p.type == "Int" ? (int)p.value : p.type == "Bool" ? p.value != 0f : (object)p.value;
                }
                return g;
            }
        }

        void OnEnable() => m_Last = Now;
        void OnDisable() { if (m_Controller != null && !keepAnimatorControllerStateOnDisable) { m_States = null; m_Params.Clear(); m_Triggers.Clear(); } }

        // Moves every layer on by dt seconds, taking the transitions that come due on the way.
        void Step(RuntimeAnimatorController.Graph g, float dt)
        {
            for (int li = 0; li < m_States.Length; li++)
                for (int n = 0; n < 100; n++)
                {
                    var s = m_States[li];
                    RuntimeAnimatorController.Transition next = null;
                    float wait = dt;
                    foreach (var t in g.layers[li].transitions)
                    {
                        if (!RuntimeAnimatorController.From(t, s) || (t.exitTime < 0f && t.conditions.Length == 0) || !t.conditions.All(Holds)) continue;
                        float w = t.exitTime < 0f ? 0f : Mathf.Max(0f, t.exitTime * s.length - m_Times[li]);
                        if (w == 0f) { next = t; wait = 0f; break; }
                        if (w <= wait && (next == null || w < wait)) { next = t; wait = w; }
                    }
                    if (next == null) { m_Times[li] += dt; break; }
                    dt -= wait;
                    foreach (var c in next.conditions) if (m_Triggers.Contains(c.id)) m_Params[c.id] = false;
                    m_States[li] = next.target;
                    m_Times[li] = 0f;
                }
        }

        bool Holds(RuntimeAnimatorController.Condition c)
        {
            m_Params.TryGetValue(c.id, out object v);
            float f = v is bool b ? (b ? 1f : 0f) : v is int i ? i : v is float x ? x : 0f;
            switch (c.mode)
            {
                case "If": return f != 0f;
                case "IfNot": return f == 0f;
                case "Greater": return f > c.threshold;
                case "Less": return f < c.threshold;
                case "Equals": return f == c.threshold;
                case "NotEqual": return f != c.threshold;
                default: return false;
            }
        }

        // Play on a controller: the state (full or short name hash) in the layer (-1: the first layer holding it).
        void GoTo(RuntimeAnimatorController.Graph g, int hash, int layer, float normalizedTime)
        {
            for (int li = 0; li < m_States.Length; li++)
            {
                var s = layer < 0 || layer == li ? g.layers[li].states.FirstOrDefault(x => x.full == hash || x.shortHash == hash) : null;
                if (s == null) continue;
                bool same = s == m_States[li];
                m_States[li] = s;
                if (!float.IsNegativeInfinity(normalizedTime)) m_Times[li] = normalizedTime * s.length;
                else if (!same) m_Times[li] = 0f;
                return;
            }
            Debug.LogWarning("Animator.GotoState: State could not be found");
        }

        AnimatorStateInfo Info(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= m_States.Length) return default;
            var s = m_States[layerIndex];
            return new AnimatorStateInfo { m_Full = s.full, m_Short = s.shortHash, m_Tag = s.tagHash, m_Normalized = m_Times[layerIndex] / Mathf.Max(s.length, 1e-6f), m_Length = s.length, m_Speed = m_Speed, m_Loop = s.loop };
        }
    }
}
