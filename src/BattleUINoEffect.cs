/*
 * Screen-space effect pinned to a battle target. Reset stores the target and hit-stop time and
 * registers an end callback that hides the object and drops the target. It then fires the Open
 * animation and runs Update once, so the position is set at once. Update follows the target until
 * WaitHitStopAnime reports done, then calls SetEnd.
 */
using UnityEngine;

public class BattleUINoEffect : BattleEffectBase
{
	[SerializeField]
	private Transform		m_TargetPos;
	[SerializeField]
	private Animator		m_Anim;

	private BattleCharacterBase m_Target;
	private float m_HitStopTime;

	public void Init()
	{
	}

	public void Reset( BattleAttackData attackData, BattleCharacterBase target, float delayTime )
	{
		m_Target = target;

		m_CurrentDestroyTime = 0;

		m_HitStopTime = attackData.HitStopTime;

		Init( delegate(BattleEffectBase me) {
				gameObject.SetActive( false );
				m_Target = null;
			} );
		m_Anim.SetTrigger( "Open" );
		Update();
	}

	public void OnDestroy()
	{
		m_TargetPos = null;
		m_Anim = null;
		m_Target = null;
	}

	protected override void Update()
	{
		base.Update();

		if( IsEnd )
		{
			return;
		}

		if( SQ_BattleCtrl.Instance.BattleCamera )
		{
			Vector2 local_position;
			// Anchors the effect half the target's MiniHpHeight above the target's position.
			Vector3 viewportPos = SQ_BattleCtrl.Instance.BattleCamera.TargetCamera.WorldToScreenPoint( m_Target.transform.position + new Vector3( 0, m_Target.MiniHpHeight / 2f, 0 ) );
			RectTransformUtility.ScreenPointToLocalPointInRectangle(
								transform.parent.GetComponent<RectTransform>(),
								viewportPos,
								SQ_BattleCtrl.Instance.BattleCamera.TargetCamera,
								out local_position
								);

			m_TargetPos.localPosition = local_position;
		}

		if( BattleUIDamageNumber.WaitHitStopAnime( m_Anim, ref m_HitStopTime ) )
		{
			SetEnd();
		}
	}
}
