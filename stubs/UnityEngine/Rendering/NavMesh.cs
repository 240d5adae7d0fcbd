// Stand-in for the Unity engine: UnityEngine.AI navigation. There is no baked mesh: the whole world counts as walkable,
// and an agent heads straight for its destination at its speed as stand-in Time passes.
using System;

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }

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
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Pos, m_Dest;
        bool m_Init, m_HasPath;
        float m_Last;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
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
        public bool SetDestination(Vector3 target) { Advance(); m_Dest = target; m_HasPath = true; return true; }
        public bool Warp(Vector3 newPosition) { Advance(); m_Pos = newPosition; m_HasPath = false; transform.position = newPosition; return true; }
    }
}
