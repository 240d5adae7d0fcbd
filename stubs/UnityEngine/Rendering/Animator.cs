// Stand-in for the Unity engine: Animator and AnimatorStateInfo. With a runtimeAnimatorController (AnimatorController.cs)
// its state graph runs as Time passes (scaled by speed); without one, Play sets the current state, whose
// normalized time moves with Time (one second per loop). Parameters and triggers are held for the graph's conditions.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public struct AnimatorStateInfo
    {
        internal int m_Full, m_Short, m_Tag;
        internal float m_Normalized, m_Length, m_Speed;
        internal bool m_Loop;
        public int fullPathHash => m_Full;
        public float normalizedTime => m_Normalized;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Full || h == m_Short; }
        public bool IsTag(string tag) => Animator.StringToHash(tag) == m_Tag;
    }

    public partial class Animator : Behaviour
    {
        const float StateLength = 1f;
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_Full, m_Short;
        float m_Progress, m_Last = -1f, m_Speed = 1f;

        AnimatorUpdateMode m_UpdateMode;
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { Advance(); m_UpdateMode = value; m_Last = Now; } }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public float speed { get { Advance(); return m_Speed; } set { Advance(); m_Speed = value; } }

        /// <summary>
        /// AnimatePhysics runs on Time.time like Normal; Unity steps it with the physics loop.
        /// </summary>
        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        // Folds the time passed since the last look into the current state's progress.
        void Advance()
        {
            float now = Now;
            var g = Graph;
            if (m_Last >= 0f && now > m_Last && isActiveAndEnabled) { if (g != null) Step(g, (now - m_Last) * m_Speed); else m_Progress += (now - m_Last) * m_Speed; }
            m_Last = now;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return (int)~crc;
        }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Advance();
            if (Graph is RuntimeAnimatorController.Graph g) { GoTo(g, StringToHash(stateName), layer, normalizedTime); return; }
            // Without a controller this still records the state and runs its time; Unity plays
            // nothing without a controller and only logs a warning.
            int full = StringToHash(stateName.Contains(".") ? stateName : "Base Layer." + stateName);
            int shortHash = StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1));
            Enter(full, shortHash, normalizedTime);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Advance(); if (Graph is RuntimeAnimatorController.Graph g) GoTo(g, stateNameHash, layer, normalizedTime); else Enter(stateNameHash, stateNameHash, normalizedTime); }
        void Enter(int full, int shortHash, float normalizedTime)
        {
            bool same = full == m_Full;
            m_Full = full; m_Short = shortHash;
            if (!float.IsNegativeInfinity(normalizedTime)) m_Progress = normalizedTime * StateLength;
            else if (!same) m_Progress = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            if (Graph != null) return Info(layerIndex);
            if (m_Full == 0) return default;
            return new AnimatorStateInfo { m_Full = m_Full, m_Short = m_Short, m_Normalized = m_Progress / StateLength, m_Length = StateLength, m_Speed = m_Speed };
        }
        /// <summary>
        /// Always false: transitions switch state at once here, whereas Unity reports true while a
        /// transition blends.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        public double GetTime() { Advance(); return m_Progress; }
        public void SetTime(double time) { Advance(); m_Progress = (float)time; }

        /// <summary>
        /// Stores any id, even one the controller lacks; Unity warns that such a parameter does not
        /// exist and sets nothing.
        /// </summary>
        void Set(int id, object value) { Advance(); m_Params[id] = value; }
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { Set(id, true); m_Triggers.Add(id); }
        public void ResetTrigger(string name) => Set(StringToHash(name), false);
        public void SetBool(string name, bool value) => Set(StringToHash(name), value);
        public void SetInteger(string name, int value) => Set(StringToHash(name), value);
    }
}
