/*
 * Shows a timing ring with up to four arrow images over a battle character, keeps it pinned to
 * that character on the canvas, and reports completion through a callback. Show stores the
 * character and callback and opens the ring. Update tracks position and freezes the animation
 * during the character's hit stop. The ring ends either when the animator settles in CloseLoop or
 * when Close, SetFast, SetSlow or SetJust is called. A null parent means idle, which IsEnd
 * reports.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BattleUIComboRing : MonoBehaviour {
	//******************************
	// メンバ.
	//******************************
	[SerializeField] private Animator m_Anim = null;
	[SerializeField] private Image m_Arrow2 = null;
	[SerializeField] private Image m_Arrow4 = null;
	[SerializeField] private Image m_Arrow6 = null;
	[SerializeField] private Image m_Arrow8 = null;

    //******************************
    // member.
    //******************************
    BattleCharacterBase m_Parent = null;
    RectTransform       m_UIParentTransform = null;

    /// <summary>
    /// Invoked at most once per Show, because End clears it after calling it.
    /// </summary>
    Action m_OnComplete = null;

    public bool IsEnd {
		get {
            return m_Parent == null;
		}
	}

	//******************************
	// public
	//******************************
	public void Show(
            BattleCharacterBase parent, 
            bool is2Arrow,
            bool is4Arrow,
            bool is6Arrow,
            bool is8Arrow,
            bool isJust, 
            Action onComplete
    ) {
        m_Parent = parent;
        m_Arrow2.gameObject.SetActive(is2Arrow);
        m_Arrow4.gameObject.SetActive(is4Arrow);
        m_Arrow6.gameObject.SetActive(is6Arrow);
        m_Arrow8.gameObject.SetActive(is8Arrow);
        m_OnComplete = onComplete;
		m_Anim.SetTrigger(isJust ? AnimTrigger.JustOpen.ToString() : AnimTrigger.Open.ToString());
        // Cached for the world-to-canvas conversion in Update, so Show must run before the ring
        // can be positioned.
        m_UIParentTransform = this.transform.parent.GetComponent<RectTransform>();
    }

    public void Close() {
        SetJust();
    }

	//******************************
	// private method.
	//******************************
	void Update() {
        if(m_Parent == null) {
            return;
        }

        if (m_Parent.IsHitStop) {
            m_Anim.speed = 0f;
        }
        else {
            m_Anim.speed = 1f;
        }

        if (!this.gameObject.activeSelf) {
            return;
        }
        
        // 位置を手動で更新しておかないとカメラ移動中に追いつけずにズレる.
        if (SQ_BattleCtrl.Instance.BattleCamera) {
            // Aims at the middle of the body: the character's position raised by half of
            // BodyHeight, converted into the parent RectTransform's local space.
            Vector2 localpos = CameraUtil.WorldPosToCanvasLocalPosForBattle(SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, SQ_BattleCtrl.Instance.CanvasScaler, m_Parent.transform.position + new Vector3(0, m_Parent.BodyHeight / 2f, 0), m_UIParentTransform);
            this.transform.localPosition = localpos;
        }

        // Waiting out transitions keeps the ring from ending while it is still blending into
        // CloseLoop.
        if (!m_Anim.IsInTransition(0)) {
			if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(AnimState.CloseLoop.ToString())) {
				End();
			}
		}
	}
    
    /// <summary>
    /// SetFast, SetSlow and SetJust all fire the same Just trigger and end at once, without waiting
    /// for CloseLoop.
    /// </summary>
    public void SetFast() {
        m_Anim.SetTrigger(AnimTrigger.Just.ToString());
        End();
    }

    public void SetSlow() {
        m_Anim.SetTrigger(AnimTrigger.Just.ToString());
        End();
    }

    public void SetJust() {
        m_Anim.SetTrigger(AnimTrigger.Just.ToString());
        End();
    }

    /// <summary>
    /// Clearing m_Parent makes IsEnd true and stops Update's work. The callback is cleared after
    /// the call, so a second End does not run it again.
    /// </summary>
    private void End() {
        if(m_OnComplete != null) {
            m_OnComplete();
        }
        m_OnComplete = null;
        m_Parent = null;
    }
}
