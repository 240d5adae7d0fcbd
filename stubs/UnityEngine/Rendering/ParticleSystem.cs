// Stand-in for the Unity engine: ParticleSystem (no particles simulated; playing lasts the main module's duration in
// stand-in Time, or until stopped when looping; bursts and settings are held).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        public struct Burst
        {
            public Burst(float _time, short _minCount, short _maxCount) { time = _time; minCount = _minCount; maxCount = _maxCount; cycleCount = 1; repeatInterval = 0.01f; }
            public float time { get; set; }
            public short minCount { get; set; }
            public short maxCount { get; set; }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_Owner;
            internal EmissionModule(ParticleSystem owner) { m_Owner = owner; }
            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, m_Owner.m_Bursts.Count);
                m_Owner.m_Bursts.CopyTo(0, bursts, 0, n);
                return n;
            }
            public void SetBursts(Burst[] bursts) => SetBursts(bursts, bursts.Length);
            public void SetBursts(Burst[] bursts, int size) { m_Owner.m_Bursts.Clear(); for (int i = 0; i < size; i++) m_Owner.m_Bursts.Add(bursts[i]); }
        }

        float m_Duration = 5f;
        bool m_Loop = true;
        readonly List<Burst> m_Bursts = new List<Burst>();
        bool m_Playing, m_Paused;
        float m_Time, m_Last;

        public EmissionModule emission => new EmissionModule(this);
        public float playbackSpeed { get; set; } = 1f;
        public float gravityModifier { get; set; }

        // Moves the play time on by the stand-in time passed since the last look; a non-looping system stops at its end.
        void Advance()
        {
            float now = Time.time;
            if (m_Playing && !m_Paused && now > m_Last)
            {
                m_Time += (now - m_Last) * playbackSpeed;
                if (m_Time >= m_Duration) { if (m_Loop) m_Time %= Math.Max(m_Duration, 1E-4f); else { m_Time = m_Duration; m_Playing = false; } }
            }
            m_Last = now;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.Advance(); if (!p.m_Playing) p.m_Time = 0f; p.m_Playing = true; p.m_Paused = false; } }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        /// <summary>
        /// The stop behaviour is ignored, so every stop ends playing at once and resets the time,
        /// unlike Unity, where StopEmitting lets live particles finish.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (var p in Systems(withChildren)) { p.Advance(); p.m_Playing = false; p.m_Paused = false; p.m_Time = 0f; } }
    }
}
