/*
 * Drives a rig of child cameras for a battle scene: it eases position, zoom, lens and rotation
 * toward targets, follows a look target and reacts to named camera effects. Awake copies the
 * inspector values twice, once as the stage start (Init) and once as the current defaults, and
 * builds four interpolators that call SetPos, SetZoom, SetLens and SetRot as they advance. Init
 * must run before UpdateManual does any work. Each UpdateManual call advances the interpolators
 * with unscaled game time and steps the tracked point toward the target. It then hands that point,
 * after a depth-based height offset, to the vibration component as its center. PlayEffect rewrites
 * the current values, and with the "Default" parameter the defaults too, so later resets return to
 * the new values until ResetOnStage restores the stage-start copies.
 */
using UnityEngine;

public class BattleCamera : MonoBehaviour {
  protected BaseDebug m_BaseDebug = new BaseDebug(); 
  [SerializeField]
  private Vector3 m_LookOffset = new Vector3( 0, 0, 0);
  [SerializeField]
  private float m_LookSpeed;
  [SerializeField]
  private float m_LookZoom;
  [SerializeField]
  private float m_LookLens;

  [SerializeField]
  private Vector2 m_LimitOffsetTopLeft;
  [SerializeField]
  private Vector2 m_LimitOffsetButtomRight;

  [SerializeField]
  private float m_ExHeight = 0.0f;
  [SerializeField]
  private float m_DefaultZoom;
  /// <summary>
  /// Zoom captured in Awake. ResetOnStage and the "Default" zoom resets return here.
  /// </summary>
  private float m_InitZoom;
  [SerializeField]
  private float m_DefaultLens;
  [SerializeField]
  private Camera m_ScreenCaptureCamera;

  [SerializeField]
  private bool m_DebugView = false;

  /// <summary>
  /// The m_Default* values are where the reset methods return. The m_Init* values keep the Awake
  /// snapshot so ResetOnStage can undo any "Default" overrides.
  /// </summary>
  private Vector3 m_DefaultLookOffset;
  private Vector3 m_InitLookOffset;
  private Vector2 m_DefaultLimitOffsetTopLeft;
  private Vector2 m_DefaultLimitOffsetButtomRight;
  private Vector2 m_InitLimitOffsetTopLeft;
  private Vector2 m_InitLimitOffsetButtomRight;
  private float m_DefaultExHeight;
  private float m_InitExHeight;
  private float m_DefaultLookSpeed;

  public Vector2 LimitOffsetTopLeft{ get { return m_LimitOffsetTopLeft; } }
  public Vector2 LimitOffsetButtomRight{ get { return m_LimitOffsetButtomRight; } }
  public Camera ScreenCaptureCamera{ get { return m_ScreenCaptureCamera; } }

  /// <summary>
  /// Tracked look point written by SetPos and read by UpdateManual and MoveTo. It is not written to
  /// the transform here; it only reaches the vibration component as VibCenter.
  /// </summary>
  private Vector3 m_Positon;
  private bool m_FinishAtHighPlace = false;
  public bool FinishAtHighPlace { 
    get { return m_FinishAtHighPlace; } 
    set { m_FinishAtHighPlace = value; }
  }

  private BattleCharacterBase m_LookTarget = null;
  private Camera [] m_TargetCameras;
  /// <summary>
  /// First camera found in Awake. Zoom and lens reads are taken from it, and the other cameras
  /// receive the same values.
  /// </summary>
  public Camera TargetCamera { get { return m_TargetCameras [0]; } }

  private BattleVib m_BattleVib;
  private BattleEventObjectVector3 m_PosAccele;
  private BattleEventObjectFloat m_ZoomAccele;
  private BattleEventObjectFloat m_LensAccele;
  private BattleEventObjectVector3 m_RotAccele;

  public Vector3 LookOffset{ 
    set{ m_LookOffset = value; } 
    get{ return m_LookOffset; }
  }
  public float LookLens { get { return m_LookLens; } }

  private float m_BaseAspect;

  private bool m_IsInit = false;

  private Vector3 m_Angle;
  public Vector3 Angle {
    get { return m_Angle; }
    private set {
      m_Angle = value;
      transform.localEulerAngles = value;
    }
  }

  public Vector3 DefaultAngle { get; private set; }
  public BattleCharacterBase LookTarget{ 
    set{ m_LookTarget = value;} 
    get{ return m_LookTarget;}
  }

  /// <summary>
  /// Inverts CameraPos. If the local z is -13.33 and the rate is 1.333, the zoom is 10.
  /// </summary>
  private float CurrentZoom { get { return -TargetCamera.transform.localPosition.z / ZoomToZPosRate; } }
  /// <summary>
  /// Canvas reference aspect divided by the camera aspect. With a base of 16:9 (1.778) and a camera
  /// at 4:3 (1.333), the rate is 1.333, so narrower screens pull the cameras farther back.
  /// </summary>
  private float ZoomToZPosRate { get { return m_BaseAspect / TargetCamera.aspect; } }
  public float DefaultZoom { get { return m_DefaultZoom; } }
  public float DefaultLens { get { return m_DefaultLens; } }

  /// <summary>
  /// Changes only z on every camera and keeps each camera's own x and y.
  /// </summary>
  private float CameraPosZ { 
    set { 
      for (int i = 0; i < m_TargetCameras.Length; ++i) {
        Camera t = m_TargetCameras [i];
        t.transform.localPosition = 
            new Vector3 (
                t.transform.localPosition.x, 
                t.transform.localPosition.y, 
                value * ZoomToZPosRate);
      }
    }
  }
  /// <summary>
  /// Applies the aspect rate to z only, so zoom 10 at rate 1.333 places every camera at z = -13.33.
  /// </summary>
  private Vector3 CameraPos { 
    set { 
      for (int i = 0; i < m_TargetCameras.Length; ++i) {
        Camera t = m_TargetCameras [i];
        t.transform.localPosition = 
            new Vector3 (
                value.x, 
                value.y, 
                value.z * ZoomToZPosRate);
      }
    }
  }

  /// <summary>
  /// Rect y holds world z. The rect spans from the rig position minus the top-left limits, with the
  /// two limit offsets added together as its size.
  /// </summary>
  public Rect ScreenRect{
    get {
      return new Rect (
          transform.position.x - m_LimitOffsetTopLeft.x, 
          transform.position.z - m_LimitOffsetTopLeft.y, 
          m_LimitOffsetButtomRight.x + m_LimitOffsetTopLeft.x , 
          m_LimitOffsetButtomRight.y + m_LimitOffsetTopLeft.y);
    }
  }

  /// <summary>
  /// Same rect, built around the look target's clamped view point at default zoom instead of the
  /// rig position. It needs a non-null look target.
  /// </summary>
  public Rect ScreenRectMoveEnd{
    get {
      Vector3 pos = GetLookTargetViewPos (m_DefaultZoom);
      return new Rect (
          pos.x - m_LimitOffsetTopLeft.x, 
          pos.z - m_LimitOffsetTopLeft.y, 
          m_LimitOffsetButtomRight.x + m_LimitOffsetTopLeft.x , 
          m_LimitOffsetButtomRight.y + m_LimitOffsetTopLeft.y);
    }
  }

  private void OnDestroy(){
    m_PosAccele = null;
    m_ZoomAccele = null;
    m_LensAccele = null;
    m_RotAccele = null;
  }
  private void Awake () {
    // Inactive child cameras are included. All of them are moved and re-lensed together from here
    // on.
    m_TargetCameras = GetComponentsInChildren<Camera> (true);
    m_InitZoom = m_DefaultZoom;
    // The inspector values of look zoom and lens are replaced by the defaults.
    m_LookZoom = m_DefaultZoom;
    m_LookLens = m_DefaultLens;

    m_InitLookOffset = m_LookOffset;
    m_DefaultLookOffset = m_LookOffset;
    m_InitLimitOffsetTopLeft = m_LimitOffsetTopLeft;
    m_InitLimitOffsetButtomRight = m_LimitOffsetButtomRight;
    m_DefaultLimitOffsetTopLeft = m_LimitOffsetTopLeft;
    m_DefaultLimitOffsetButtomRight = m_LimitOffsetButtomRight;

    m_InitExHeight = m_ExHeight;
    m_DefaultExHeight = m_ExHeight;

    m_DefaultLookSpeed = m_LookSpeed;

    Angle = transform.localEulerAngles;
    DefaultAngle = Angle;

    m_BattleVib = gameObject.AddComponent<BattleVib> ();
    // The vibration component is advanced only from UpdateManual, so it stays in step with the
    // manual camera update.
    m_BattleVib.IsAutoUpdate = false;

    m_PosAccele = new BattleEventObjectVector3 ();
    m_ZoomAccele = new BattleEventObjectFloat ();
    m_LensAccele = new BattleEventObjectFloat ();
    m_RotAccele = new BattleEventObjectVector3 ();

    // Each interpolator starts at the current value and pushes every new value through its setter.
    m_PosAccele.Init (Vector3.zero, SetPos);
    m_ZoomAccele.Init (m_DefaultZoom, SetZoom);
    m_LensAccele.Init (m_LookLens, SetLens);
    m_RotAccele.Init (DefaultAngle, SetRot);
  }

  public void Init (Vector3 pos, bool isReverseScroll) {
    Vector2 size = SQ_BattleCtrl.Instance.CanvasScaler.referenceResolution;
    // This aspect feeds ZoomToZPosRate, so CameraPos and CurrentZoom must not be used before Init.
    m_BaseAspect = size.x / size.y;

    for (int i = 0; i < m_TargetCameras.Length; ++i) {
      // The cameras are reparented with local values kept, then placed at default zoom on the
      // rig's local z axis.
      m_TargetCameras [i].transform.SetParent (transform, false);
      m_TargetCameras [i].fieldOfView = m_DefaultLens;
    }

    CameraPos = new Vector3 (0, 0, -m_DefaultZoom);
    // With reverse scrolling, the current and default look offsets are mirrored in x.
    if (isReverseScroll) {
      m_LookOffset.x = -m_LookOffset.x;
      m_DefaultLookOffset.x = -m_DefaultLookOffset.x;
    }
    SetPos (pos + m_LookOffset);
    m_IsInit = true;
  }

  public void Release () {
    // UpdateManual becomes a no-op until Init runs again.
    m_IsInit = false;
  }

  public void UpdateManual () {
    if (!m_IsInit || !enabled)
      return;

    // Zoom is advanced before the follow step below, so CurrentZoom already holds this frame's
    // zoom.
    m_ZoomAccele.UpdateManual (SQ_BattleCtrl.Instance.GameDeltTimeNoScale);
    m_LensAccele.UpdateManual (SQ_BattleCtrl.Instance.GameDeltTimeNoScale);

    m_PosAccele.UpdateManual (SQ_BattleCtrl.Instance.GameDeltTimeNoScale);
    m_RotAccele.UpdateManual (SQ_BattleCtrl.Instance.GameDeltTimeNoScale);

    // Following is suspended while a MoveTo is running. Otherwise the point closes 1/m_LookSpeed
    // of the gap each frame: with a speed of 4 and a gap of 8, it moves 2, then 1.5, and so on.
    if (!m_PosAccele.IsMoving && m_LookTarget != null && m_LookTarget.CameraTraceEnable) {
      Vector3 viewPos = GetLookTargetViewPos (CurrentZoom);
      SetPos (m_Positon + (viewPos - m_Positon) / m_LookSpeed);
    }

    // While the target is flagged IsCommon, any zoom whose end differs from the default is eased
    // back over 0.2 seconds.
    if (m_LookTarget != null && m_LookTarget.IsCommon && !Mathf.Approximately (m_ZoomAccele.End, DefaultZoom)) {
      ResetZoom (0.2f);
    }

    m_BattleVib.VibCenter = GetExPos (m_Positon);
    m_BattleVib.ManualUpdate ();
  }

  // シーン上の座標基準
  public bool IsInScreen (BattleCharacterBase chara) {
    int OUT = 0;
    // The half-width of ±3 scales with the current zoom: at zoom 5 against a default of 10, it
    // covers ±1.5 around the rig's x.
    float minX = GetScreenSide (-3);
    float maxX = GetScreenSide (3);

    // Only x is tested, and points on the edge count as outside.
    return (minX - OUT) < chara.transform.position.x && chara.transform.position.x < (maxX + OUT);
  }
  // シーン上の座標基準
  public float GetScreenSide (float offset) {
    return transform.position.x + offset * m_LookZoom / DefaultZoom;
  }

  public bool IsOutScreen (BattleCharacterBase chara) {
    Rect screenRect = ScreenRect;
    int ADD = 0;
    // Only the x bounds are replaced, with the rig x ± zoom/5 (±2 at zoom 10). The rect's y range
    // is not part of the test.
    screenRect.xMin = transform.position.x - m_LookZoom / 5.0f;
    screenRect.xMax = transform.position.x + m_LookZoom / 5.0f;
    return chara.transform.position.x < (screenRect.xMin - ADD) || (screenRect.xMax + ADD) < chara.transform.position.x;
  }

  private Vector3 GetViewPos (Vector3 lookat, float zoom) {
    Rect area = SQ_BattleCtrl.Instance.Map.MoveArea;

    // The x clamp widens by 4*(1 - zoom/default) when zoomed in. With a default of 10 and zoom 5,
    // it reaches 2 units beyond the usual limit on each side; zooming out past the default narrows
    // it instead.
    lookat.x = Mathf.Min (lookat.x, area.xMax - m_LimitOffsetButtomRight.x + 4 * (1.0f - zoom / m_DefaultZoom));
    lookat.x = Mathf.Max (lookat.x, area.xMin + m_LimitOffsetTopLeft.x - 4 * (1.0f - zoom / m_DefaultZoom));
    // The map rect's y axis is treated as world z. The z range is the move area shrunk by the
    // top-left y and bottom-right y limits.
    float offsetZMax = area.yMax - m_LimitOffsetTopLeft.y;
    float offsetZMin = area.yMin + m_LimitOffsetButtomRight.y;

    lookat.z = Mathf.Min (lookat.z, offsetZMax);
    lookat.z = Mathf.Max (lookat.z, offsetZMin);

    return lookat;
  }

  private Vector3 GetLookTargetViewPos (float zoom) {
    // The target's height is ignored. y comes from the look offset alone.
    Vector3 lookat = m_LookTarget.transform.position + m_LookOffset;
    lookat.y = m_LookOffset.y;
    return GetViewPos (lookat, zoom);
  }

  private Vector3 GetExPos (Vector3 lookat) {
    Rect area = SQ_BattleCtrl.Instance.Map.MoveArea;
    float offsetZMax = area.yMax - m_LimitOffsetTopLeft.y;
    float offsetZMin = area.yMin + m_LimitOffsetButtomRight.y;

    // When the z range is empty or inverted, no height offset is added.
    if (offsetZMax - offsetZMin >= Mathf.Epsilon) {
      // rateZ runs from 0 at the near limit to 1 at the far limit, so y shifts between -ExHeight
      // and +ExHeight. With ExHeight 2 and rateZ 0.75, y gains 1.
      float rateZ = (lookat.z - offsetZMin) / (offsetZMax - offsetZMin);
      lookat.y += (rateZ - 0.5f) * 2 * m_ExHeight;
      return lookat;
    } else {
      return lookat;
    }
  }
  // ----------------------------------------------------------------------
  // Vib
  // ----------------------------------------------------------------------
  public bool IsVib { get { return m_BattleVib.IsVib; } }
  public Vector3 VibVector { get { return m_BattleVib.VibVector; } }

  public void SetVib (Vector3 vec, float time) {
    m_BattleVib.SetVib (vec, time);
  }

  // ----------------------------------------------------------------------
  // Zoom
  // ----------------------------------------------------------------------
  private void SetZoom (float zoom) {
    // A zero zoom is logged and replaced by 1 before it reaches the cameras.
    if (zoom == 0) {
      new BaseDebug ().LogError ("camera zoom is 0");
      zoom = 1;
    }
    m_LookZoom = zoom;
    CameraPos = new Vector3 (0, 0, -zoom);
  }

  public void ZoomTo (float zoom, float time) {
    // This short form runs linearly, with a step equal to the whole duration.
    ZoomTo (zoom, time, 1.0f, time, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
  }

  public void ZoomTo (float zoom, float time, float accele, float step = -1, BattleAcceleFlip.ACCELE_TYPE accType = BattleAcceleFlip.ACCELE_TYPE.INOUT) {
    // If no step is given, the interpolation is split into 32 steps (1 second gives a step of
    // 0.03125).
    if (step <= 0) {
      step = time / 32;
    }
    // With a target, the position is also eased to the target's view point clamped for the new
    // zoom, so it ends inside the widened or narrowed limits.
    if (m_LookTarget != null) {
      Vector3 viewPos = GetLookTargetViewPos (zoom);
      MoveTo (viewPos, time, accele, step, accType);
    }
    // The zoom eases from m_LookZoom, the last value applied.
    m_ZoomAccele.AcceleTo (m_LookZoom, zoom, time, accele, step, accType);
  }

  public void ResetZoom (float time) {
    ZoomTo (DefaultZoom, time, 1.0f, time, BattleAcceleFlip.ACCELE_TYPE.INOUT);
  }

  // ----------------------------------------------------------------------
  // Lens
  // ----------------------------------------------------------------------
  private void SetLens (float lens) {
    // As with zoom, a zero lens is logged and replaced by 1. Every camera gets the same field of
    // view.
    if (lens == 0) {
      new BaseDebug ().LogError ("camera lens is 0");
      lens = 1;
    }
    for (int i = 0; i < m_TargetCameras.Length; ++i) {
      Camera t = m_TargetCameras [i];
      t.fieldOfView = lens;
    }
  }

  public void LensTo (float lens, float time, float accele, float step = -1, BattleAcceleFlip.ACCELE_TYPE accType = BattleAcceleFlip.ACCELE_TYPE.INOUT) {
    if (step <= 0) {
      step = time / 32;
    }
    // The lens starts from the first camera's current field of view.
    m_LensAccele.AcceleTo (TargetCamera.fieldOfView, lens, time, accele, step, accType);
  }

  // ----------------------------------------------------------------------
  // Offset
  // ----------------------------------------------------------------------
  public void ResetLookOffset () {
    m_LookOffset = m_DefaultLookOffset;
  }

  public void ResetOnStage () {
    // The defaults return to the Awake snapshot first, so the current values below take those
    // restored defaults.
    m_DefaultLookOffset = m_InitLookOffset;
    m_DefaultExHeight = m_InitExHeight;
    m_DefaultLimitOffsetTopLeft = m_InitLimitOffsetTopLeft;
    m_DefaultLimitOffsetButtomRight = m_InitLimitOffsetButtomRight;
    m_DefaultZoom = m_InitZoom;

    ResetLookOffset ();
    m_ExHeight = m_DefaultExHeight;
    m_LimitOffsetTopLeft = m_DefaultLimitOffsetTopLeft;
    m_LimitOffsetButtomRight = m_DefaultLimitOffsetButtomRight;
  }

  // ----------------------------------------------------------------------
  // Rotation
  // ----------------------------------------------------------------------
  private void SetRot (Vector3 rot) {
    Angle = rot;
  }

  public void RotTo (Vector3 angle, float time, float accele, float step = -1) {
    if (step <= 0) {
      step = time / 32;
    }
    // Rotation always eases linearly and starts from the current Angle.
    m_RotAccele.AcceleTo (Angle, angle, time, accele, step, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
  }

  public void ResetRot (float time) {
    // The step equals the time, as in ResetZoom.
    RotTo (DefaultAngle, time, 1.0f, time);
  }

  // ----------------------------------------------------------------------
  // Pos
  // ----------------------------------------------------------------------
  private void SetPos (Vector3 pos) {
    m_Positon = pos;
  }

  public void MoveTo (Vector3 pos, float time, float accele, float step = -1, BattleAcceleFlip.ACCELE_TYPE accType = BattleAcceleFlip.ACCELE_TYPE.INOUT) {
    if (step <= 0) {
      step = time / 32;
    }
    // While this runs, UpdateManual stops following the target.
    m_PosAccele.AcceleTo (m_Positon, pos, time, accele, step, accType);
  }

  // ----------------------------------------------------------------------
  // BattleEffect
  // ----------------------------------------------------------------------
  public void PlayEffect (BattleCharacterBase attacker, BattleEffectData effectData, float time) {
    // After all stages end or on game over, effects are ignored.
    if (SQ_BattleCtrl.Instance.IsAllStageEnd || SQ_BattleCtrl.Instance.IsGameOver) {
      return;
    }

    Vector3 offset = effectData.Offset;
    // Playerと同じだけ反転させている
    offset.x *= attacker.MoveSign;

    // An effect id that matches no case does nothing. Ids ending in 2 use the effect's AnimeTime
    // in place of the time argument.
    switch (effectData.EffectId) {
    case "CameraVib":
      SetVib (offset, time);
      break;
    case "CameraVib2":
      SetVib (offset, effectData.AnimeTime);
      break;

    case "CameraZoom":
      // "Default" also makes this zoom the target of later resets, including the automatic reset
      // for IsCommon targets.
      if (effectData.EffectParam == "Default") {
        m_DefaultZoom = offset.z;
      }
      ZoomTo (offset.z, time);
      break;
    case "CameraZoom2":
      if (effectData.EffectParam == "Default") {
        m_DefaultZoom = offset.z;
      }
      ZoomTo (offset.z, effectData.AnimeTime);
      break;
    // Uses the mirrored offset. "FinishAtHigh" only raises a flag that CameraZoomReset2 clears.
    case "CameraOffset":
      if (effectData.EffectParam == "Default") {
        m_DefaultLookOffset = offset;
      } else if (effectData.EffectParam == "FinishAtHigh") {
        m_FinishAtHighPlace = true;
      }
      m_LookOffset = offset;
      break;
    case "CameraRot2":
      // Takes the unmirrored offset as Euler angles.
      RotTo (effectData.Offset, effectData.AnimeTime, 1.0f);
      break;

    case "CameraZoomReset":
      if (effectData.EffectParam == "Default") {
        m_DefaultZoom = m_InitZoom;
      }
      ResetZoom (time);
      break;
    case "CameraZoomReset2":
      if (effectData.EffectParam == "Default") {
        m_DefaultZoom = m_InitZoom;
      }
      ResetZoom (effectData.AnimeTime);
      m_FinishAtHighPlace = false;
      break;

    case "CameraOffsetReset":
      if (effectData.EffectParam == "Default") {
        m_DefaultLookOffset = m_InitLookOffset;
      }
      ResetLookOffset ();
      break;
    case "CameraRotReset2":
      ResetRot (effectData.AnimeTime);
      break;

    // The height and limit effects read the raw Offset, and the limit effects also read Angle,
    // without the attacker's mirroring.
    case "CameraExHeight":
      if (effectData.EffectParam == "Default") {
        m_DefaultExHeight = effectData.Offset.y;
      }
      m_ExHeight = effectData.Offset.y;
      break;

    case "CameraExHeightReset":
      if (effectData.EffectParam == "Default") {
        m_DefaultExHeight = m_InitExHeight;
      }
      m_ExHeight = m_DefaultExHeight;
      break;

    case "CameraLimmitOffset":
      if (effectData.EffectParam == "Default") {
        m_DefaultLimitOffsetTopLeft = new Vector2 (effectData.Offset.x, effectData.Offset.y);
        m_DefaultLimitOffsetButtomRight = new Vector2 (effectData.Angle.x, effectData.Angle.y);
      }
      m_LimitOffsetTopLeft = new Vector2 (effectData.Offset.x, effectData.Offset.y);
      m_LimitOffsetButtomRight = new Vector2 (effectData.Angle.x, effectData.Angle.y);
      break;

    case "CameraLimmitOffsetReset":
      if (effectData.EffectParam == "Default") {
        m_DefaultLimitOffsetTopLeft = m_InitLimitOffsetTopLeft;
        m_DefaultLimitOffsetButtomRight = m_InitLimitOffsetButtomRight;
      }
      m_LimitOffsetTopLeft = m_DefaultLimitOffsetTopLeft;
      m_LimitOffsetButtomRight = m_DefaultLimitOffsetButtomRight;
      break;

    case "CameraBossLens":
      // The fixed boss lens and zoom values bypass the defaults. Their resets ease back to the
      // current defaults.
      LensTo (20, 1, 1.5f);
      break;
    case "CameraBossZoom":
      ZoomTo (8, 1, 1.8f);
      break;
    case "CameraBossZoomRangeZ":
      ZoomTo (effectData.Offset.z, 1, 1.8f);
      break;
    case "CameraBossLensReset":
      LensTo (DefaultLens, 1, 1.5f);
      break;
    case "CameraBossZoomReset":
      ZoomTo (DefaultZoom, 1, 1.5f);
      break;
    case "CameraBossMove":
      // Starts from the rig transform's position rather than the tracked point.
      MoveTo (transform.position + offset, time, 1.5f);
      break;

    case "CameraLookAt":
      // Each named target falls back to the next branch when it is missing.
      // "ExternTarget0OrShadow" prefers the first hit, then the shadow player's first hit, then
      // the attacker, and "Non" stops following.
      if (effectData.EffectParam == "HomingTarget" && attacker.HomingTarget != null) {
        m_LookTarget = attacker.HomingTarget;
      } else if (effectData.EffectParam == "ExternTarget0" && attacker.AttackCollider.HitList.Count > 0) {
        m_LookTarget = attacker.AttackCollider.HitList [0];
      } else if (effectData.EffectParam == "ExternTarget0OrShadow") {
        m_LookTarget = attacker;
        if (attacker.AttackCollider.HitList.Count > 0) {
          m_LookTarget = attacker.AttackCollider.HitList [0];
        } else if (attacker is BattlePlayer) {
          BattleShadowAvater shaddow = ((attacker as BattlePlayer).ShadowAvater);
          if (shaddow != null && shaddow.ShadowPlayer != null && shaddow.ShadowPlayer.AttackCollider.HitList.Count > 0) {
            m_LookTarget = shaddow.ShadowPlayer.AttackCollider.HitList [0];
          }
        }
      } else if (effectData.EffectParam == "Non") {
        m_LookTarget = null;
      } else {
        m_LookTarget = attacker;
      }
      break;
    case "CameraLookAtReset":
      m_LookTarget = SQ_BattleCtrl.Instance.Player;
      break;
    case "CameraLookSpeed":
      // A minimum of 1 keeps the follow step from overshooting the target.
      m_LookSpeed = Mathf.Max (effectData.AnimeTime, 1);
      break;
    case "CameraLookSpeedReset":
      m_LookSpeed = m_DefaultLookSpeed;
      break;

    case "CameraScreenBreak":
      BattleUI.Instance.ScreenCaptureEffect.ResetBreak (effectData.AnimeTime);
      break;
    case "CameraScreenSlash":
      BattleUI.Instance.ScreenCaptureEffect.ResetSlash (effectData.AnimeTime, effectData.AnimeOffsetTime, effectData.Angle.z, effectData.Offset);
      break;
    case "CameraScreenSlashAfter":
      BattleUI.Instance.ScreenCaptureEffect.AddPolySpeed (0, effectData.Offset);
      // Opposite speeds are given to polygon indices 0 and 1.
      BattleUI.Instance.ScreenCaptureEffect.AddPolySpeed (1, -effectData.Offset);
      break;

    case "CameraScreenBlendAlpha":
      BattleUI.Instance.ScreenCaptureEffect.Blend (BattleDefine.BLEND.ALPHA);
      break;
    case "CameraScreenBlendMono":
      BattleUI.Instance.ScreenCaptureEffect.Blend (BattleDefine.BLEND.MONO);
      break;
    }
  }
}
