/*
 * Positions a tutorial tap pointer built from a tap object, its effect and a finger. Awake caches
 * their RectTransforms and the tap object's starting anchored position; the setters then move the
 * whole icon, the tap pieces or the finger separately.
 */
using UnityEngine;

public class TutorialTapIcon : MonoBehaviour
{
  [SerializeField]
  private RectTransform m_ThisRectTransform;
  [SerializeField]
  private GameObject m_TapObject;
  [SerializeField]
  private GameObject m_TapEffectObject;
  [SerializeField]
  private GameObject m_FingerObject;
  private RectTransform m_TapObjectTransform;
  private RectTransform m_TapEffectObjectTransform;
  private RectTransform m_FingetObjectTransform;
  private Vector2 m_TapObjectInitialOffset;

  public Vector2 TapObjectInitialOffset
  {
    get
    {
      return this.m_TapObjectInitialOffset;
    }
  }

  private void Awake()
  {
    this.m_TapObjectTransform = this.m_TapObject.GetComponent<RectTransform>();
    this.m_TapEffectObjectTransform = this.m_TapEffectObject.GetComponent<RectTransform>();
    this.m_FingetObjectTransform = this.m_FingerObject.GetComponent<RectTransform>();
    // Read before any setter runs, so TapObjectInitialOffset keeps the load-time value after
    // SetTapEffectOffset moves the object.
    this.m_TapObjectInitialOffset = this.m_TapObjectTransform.anchoredPosition;
  }

  public RectTransform GetRectTransform()
  {
    return this.m_ThisRectTransform;
  }

  public void SetPosition(Vector3 position, Vector3 offset)
  {
    // z is forced to 0, then the offset is added in parent-local space. A point that lands at
    // local (100,50,0) with offset (0,20,0) ends at (100,70,0).
    position.z = 0.0f;
    this.transform.position = position;
    position = this.transform.localPosition;
    position += offset;
    this.transform.localPosition = position;
  }

  public void SetPositionTabMasseage(Vector3 position)
  {
    // Moves the tap and effect together by localPosition; SetTapEffectOffset does the same by
    // anchoredPosition.
    this.m_TapObject.transform.localPosition = position;
    this.m_TapEffectObject.transform.localPosition = position;
  }

  public void SetRotationFinger(float angle)
  {
    this.m_FingerObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
  }

  public void SetFlipFinger(bool isFlip)
  {
    if (isFlip)
      this.m_FingetObjectTransform.SetLocalScaleX(-1f);
    else
      this.m_FingetObjectTransform.SetLocalScaleX(1f);
  }

  public void SetFingerOffset(Vector2 offset)
  {
    this.m_FingetObjectTransform.anchoredPosition = offset;
  }

  public void SetTapEffectOffset(Vector2 offset)
  {
    this.m_TapObjectTransform.anchoredPosition = offset;
    this.m_TapEffectObjectTransform.anchoredPosition = offset;
  }

  public void SetActive(bool acitve)
  {
    this.gameObject.SetActive(acitve);
  }
}
