// Stand-in for the Unity engine: UnityEngine.AI navigation. There is no baked mesh: the whole world counts as walkable,
// and an agent heads straight for its destination at its speed as stand-in Time passes.
using System;

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        static readonly string[] s_Areas = new string[32];
        static NavMesh() { s_Areas[0] = "Walkable"; s_Areas[1] = "Not Walkable"; s_Areas[2] = "Jump"; }

        /// <summary>Built-in areas keep their numbers; another name gets the next free area (3 upward) when first asked for.</summary>
        public static int GetAreaFromName(string areaName)
        {
            lock (s_Areas)
            {
                int i = Array.IndexOf(s_Areas, areaName);
                if (i >= 0) return i;
                for (i = 3; i < 32; i++) if (s_Areas[i] == null) { s_Areas[i] = areaName; return i; }
                return -1;
            }
        }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Pos, m_Dest;
        bool m_Init, m_HasPath;
        float m_Last;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool isOnNavMesh => isActiveAndEnabled;

        // Moves the simulated position toward the destination for the stand-in time passed since the last look.
        void Advance()
        {
            float now = Time.time;
            if (!m_Init) { m_Init = true; m_Pos = transform.position; m_Last = now; return; }
            if (updatePosition) m_Pos = transform.position;
            if (m_HasPath && !isStopped && isActiveAndEnabled && now > m_Last)
            {
                float left = Vector3.Distance(m_Pos, m_Dest) - stoppingDistance;
                if (left > 0f) m_Pos = Vector3.MoveTowards(m_Pos, m_Dest, Math.Min(left, speed * (now - m_Last)));
                if (updatePosition) transform.position = m_Pos;
            }
            m_Last = now;
        }

        public Vector3 nextPosition { get { Advance(); return m_Pos; } set { Advance(); m_Pos = value; } }
        public Vector3 destination { get { Advance(); return m_HasPath ? m_Dest : m_Pos; } set => SetDestination(value); }
        public bool SetDestination(Vector3 target) { Advance(); m_Dest = target; m_HasPath = true; return true; }
        public bool hasPath { get { Advance(); return m_HasPath; } }
        public bool pathPending => false;
        public float remainingDistance { get { Advance(); return m_HasPath ? Vector3.Distance(m_Pos, m_Dest) : 0f; } }
        public Vector3 steeringTarget { get { Advance(); return m_HasPath ? m_Dest : m_Pos; } }
        public Vector3 velocity
        {
            get { Advance(); return m_HasPath && !isStopped && Vector3.Distance(m_Pos, m_Dest) > stoppingDistance ? (m_Dest - m_Pos).normalized * speed : Vector3.zero; }
            set { }
        }
        public void ResetPath() { Advance(); m_HasPath = false; }
        public bool Warp(Vector3 newPosition) { Advance(); m_Pos = newPosition; m_HasPath = false; transform.position = newPosition; return true; }
        public void Move(Vector3 offset) { Advance(); m_Pos += offset; if (updatePosition) transform.position = m_Pos; }
    }
}
