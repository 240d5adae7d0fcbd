/*
 * Resolves body overlaps between battle characters once per frame. StartParentUpdate clears the
 * walls touched. StartCollision resets the push, SetCollision runs against each other character,
 * and EndCollision applies the total push through UpdateWallHit. A body whose parent has the
 * HEAVY_COLLISION buff acts as a wall and is never pushed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラの体の当たり（キャラ同士の押し合い、壁となるギミック）
/// </summary>
public class BattleBodyCollider
{
	public BattleCharacterBase Parent { get; private set; }
	public float BodySize;
	public float DefaultBodySize { get; private set; }
	public float Weight { get; private set; }
	public float Adhesion { get; private set; }

	/// <summary>このフレームに触れた相手のアドヒージョンの積（1で影響なし）</summary>
	public float AdhesionSum { get; private set; }
	/// <summary>このフレームに他の体と当たったか</summary>
	public bool IsBodyHit { get; private set; }
	/// <summary>当たっている壁（HEAVY_COLLISION を持つ体）</summary>
	public List<BattleBodyCollider> HitWalls { get; private set; }

	/// <summary>
	/// Sum of this frame's push. The other body's SetCollision can also subtract from it.
	/// </summary>
	private Vector3 m_Push;

	public BattleBodyCollider(BattleCharacterBase parent, float bodySize, float weight, float adhesion)
	{
		Parent = parent;
		BodySize = bodySize;
		DefaultBodySize = bodySize;
		Weight = weight;
		Adhesion = adhesion;
		AdhesionSum = 1f;
		HitWalls = new List<BattleBodyCollider>();
	}

	/// <summary>自分から当たりに行くか</summary>
	public bool CharaCollisionEnableSelf
	{
		get { return Parent != null && !Parent.IsCharaThrough && !Parent.IsDead && BodySize > 0f; }
	}

	private bool IsWall
	{
		get { return Parent != null && Parent.Buff != null && Parent.Buff.IsBuff(BattleDefine.BUFF_ID.HEAVY_COLLISION); }
	}

	public void StartParentUpdate()
	{
		HitWalls.Clear();
	}

	public void StartCollision()
	{
		m_Push = Vector3.zero;
		AdhesionSum = 1f;
		IsBodyHit = false;
	}

	/// <summary>相手と重なっていれば重さの比で押し分ける</summary>
	public void SetCollision(BattleCharacterBase target)
	{
		if (target == null || target == Parent || target.BodyCollider == null)
		{
			return;
		}
		BattleBodyCollider other = target.BodyCollider;
		if (!other.CharaCollisionEnableSelf && !other.IsWall)
		{
			return;
		}
		Vector3 diff = Parent.transform.position - target.transform.position;
		diff.y = 0f;
		// Example: sizes 0.5 and 0.3 with centres 0.6 apart on the ground plane give an overlap of
		// 0.2.
		float overlap = BodySize + other.BodySize - diff.magnitude;
		if (overlap <= 0f)
		{
			return;
		}
		IsBodyHit = true;
		other.IsBodyHit = true;
		// Adhesions multiply, so touching 0.5 and 0.8 bodies leaves 0.4. A zero or negative
		// adhesion counts as 1.
		AdhesionSum *= other.Adhesion > 0f ? other.Adhesion : 1f;
		// Bodies on the same spot are pushed along +X.
		Vector3 dir = diff.sqrMagnitude > 0f ? diff.normalized : Vector3.right;
		if (other.IsWall)
		{
			HitWalls.Add(other);
			m_Push += dir * overlap;
			return;
		}
		float sum = Weight + other.Weight;
		// Each side moves by the other's share of the weight. Example: own weight 3 and other
		// weight 1 give rate 0.25. With a 0.2 overlap this body moves 0.05 and the other 0.15 the
		// opposite way. Zero total weight splits it in half.
		float rate = sum > 0f ? other.Weight / sum : 0.5f;
		m_Push += dir * overlap * rate;
		other.m_Push -= dir * overlap * (1f - rate);
	}

	public void EndCollision()
	{
		if (m_Push != Vector3.zero && Parent != null)
		{
			Vector3 next;
			// isMove is false, so a wall met here is not added to HitWalls.
			UpdateWallHit(Parent.transform.position, Parent.transform.position + m_Push, out next, false);
			Parent.transform.position = next;
		}
		m_Push = Vector3.zero;
	}

	/// <summary>
	/// 移動先を移動範囲と壁で補正する。補正したら true。
	/// </summary>
	public bool UpdateWallHit(Vector3 pos, Vector3 nextPos, out Vector3 resultPos, bool isMove)
	{
		resultPos = nextPos;
		bool isHit = false;
		if (SQ_BattleCtrl.Instance == null || SQ_BattleCtrl.Instance.Map == null)
		{
			return false;
		}
		BattleBodyCollider wall = SQ_BattleCtrl.Instance.Map.SearchUnbreakableWall(nextPos, BodySize);
		if (wall != null && wall != this)
		{
			Vector3 diff = nextPos - wall.Parent.transform.position;
			diff.y = 0f;
			// When the target point is the wall's centre, the direction comes from the previous
			// position instead.
			Vector3 dir = diff.sqrMagnitude > 0f ? diff.normalized : (pos - wall.Parent.transform.position).normalized;
			// Puts the centre exactly the two body sizes away from the wall's centre, at the
			// target's height.
			resultPos = wall.Parent.transform.position + dir * (wall.BodySize + BodySize);
			resultPos.y = nextPos.y;
			if (isMove && !HitWalls.Contains(wall))
			{
				HitWalls.Add(wall);
			}
			isHit = true;
		}
		return isHit;
	}
}
