/*
 * Pins this object to a named bone of a Spine skeleton: Init parents it under the animation and
 * finds the bone once, and LateUpdate then moves it onto that bone every frame.
 */
using UnityEngine;
using Spine;

public class BattleBoneTrace : MonoBehaviour
{
    [SerializeField] private string m_BoneName;
    [SerializeField] private Vector3 m_Offset;
    
    private SkeletonAnimation m_Anim;
    private Bone m_AttachParentBone;

    public void Init(SkeletonAnimation anim)
    {
        gameObject.transform.SetParent(anim.transform, false);
        m_Anim = anim;
        m_AttachParentBone = m_Anim.Skeleton.Bones.Find(x => x.Data.name == m_BoneName);

        if (m_AttachParentBone != null)
            LateUpdate();
        else
            new BaseDebug().LogError("ボーンが見つかりません:" + m_BoneName);
    }
    

    void LateUpdate()
    {
        if (m_AttachParentBone != null)
        {
            // Spine bone world coordinates are relative to the skeleton, so they are applied as
            // local position under the animation's transform, with z flattened to 0 before the
            // offset.
            transform.localPosition = new Vector3(m_AttachParentBone.WorldX, m_AttachParentBone.WorldY, 0f) + m_Offset;
        }
    }
}
