/*
 * Gives a battle character a steering direction from a NavMeshAgent without letting the agent move
 * or rotate the transform. UpdateAndGetAngle reads the agent's next position and returns the
 * normalized XZ direction toward it, or straight toward the target when no agent is on the mesh.
 * Destination changes are throttled: ResetDestination sets a 0.5 second wait that Update counts
 * down. InitNavMeshAgent must run first.
 */
using UnityEngine;
using UnityEngine.AI;

public class BattleNavMesh
{
	public Vector3 NextPosition
	{
		get
		{
			return this.m_NavMeshAgent.nextPosition;
		}
	}

	public void InitNavMeshAgent(BattleCharacterBase parent)
	{
		Vector3 position = parent.transform.position;
		this.m_Parent = parent;
		// The agent is added only once; later calls only refresh the area mask for the character's
		// flying state.
		if (null == this.m_NavMeshAgent)
		{
			this.m_NavMeshAgent = this.m_Parent.gameObject.AddComponent<NavMeshAgent>();
			if (parent.BodyCollider != null)
			{
				this.m_NavMeshAgent.radius = parent.BodyCollider.BodySize;
				this.m_NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			}
			this.m_NavMeshAgent.updatePosition = false;
			this.m_NavMeshAgent.updateRotation = false;
			if (this.m_NavMeshAgent.isOnNavMesh)
			{
				this.m_NavMeshAgent.SetDestination(position);
			}
		}
		if (null != this.m_NavMeshAgent && this.m_NavMeshAgent.isOnNavMesh)
		{
			// Flying characters may path through the GroundGimmick area; others have it removed
			// from their mask.
			int groundGimmickMask = 1 << NavMesh.GetAreaFromName("GroundGimmick");
			if (this.m_Parent.IsFlying)
			{
				this.m_NavMeshAgent.areaMask |= groundGimmickMask;
			}
			else
			{
				this.m_NavMeshAgent.areaMask &= ~groundGimmickMask;
			}
		}
		// Puts back the position captured before the agent was added and configured.
		parent.transform.position = position;
	}

	public void Update(float deltaTime)
	{
		if (this.m_UpdateGoalWaitTime > 0f)
		{
			this.m_UpdateGoalWaitTime -= SQ_BattleCtrl.Instance.GameDeltTime;
		}
	}

	public Vector2 UpdateAndGetAngle(Vector3 targetPos)
	{
		Vector2 result;
		if (null != this.m_NavMeshAgent && this.m_NavMeshAgent.isOnNavMesh)
		{
			// Agent speed scales the character's Spd, e.g. Spd 100 gives 4.
			this.m_NavMeshAgent.speed = this.m_Parent.Spd * 0.04f;
			if (this.m_UpdateGoalWaitTime <= 0f)
			{
				this.ResetDestination(targetPos);
			}
			Vector3 nextPosition = this.m_NavMeshAgent.nextPosition;
			// Both heights are flattened so the direction stays horizontal; if the next position
			// equals the character's, normalizing yields a zero vector.
			nextPosition.y = 0f;
			Vector3 toNext = nextPosition - this.m_Parent.transform.position;
			toNext.y = 0f;
			toNext = toNext.normalized;
			result = new Vector2(toNext.x, toNext.z);
		}
		else
		{
			Vector3 toTarget = targetPos - this.m_Parent.transform.position;
			toTarget.y = 0f;
			toTarget = toTarget.normalized;
			result = new Vector2(toTarget.x, toTarget.z);
		}
		return result;
	}

	public void Warp(Vector3 pos, bool targetReset = false)
	{
		if (null != this.m_NavMeshAgent && this.m_NavMeshAgent.isOnNavMesh)
		{
			this.m_NavMeshAgent.Warp(pos);
			if (targetReset)
			{
				// Clearing the wait makes the next UpdateAndGetAngle re-set the destination at
				// once.
				this.m_UpdateGoalWaitTime = 0f;
			}
		}
	}

	public void SetNextPos(Vector3 pos)
	{
		if (null != this.m_NavMeshAgent && this.m_NavMeshAgent.isOnNavMesh)
		{
			this.m_NavMeshAgent.nextPosition = pos;
		}
	}

	public void ResetDestination(Vector3 targetPos)
	{
		if (null != this.m_NavMeshAgent && this.m_NavMeshAgent.isOnNavMesh)
		{
			this.m_NavMeshAgent.SetDestination(targetPos);
			this.m_UpdateGoalWaitTime = 0.5f;
		}
	}

	private BattleCharacterBase m_Parent;

	private NavMeshAgent m_NavMeshAgent;

	private float m_UpdateGoalWaitTime;

	private const float NEXT_UPDATE_GOAL_TIME = 0.5f;
}
