/*
 * Opens on Run, then may close after a_CloseTime and destroy itself after a_LostTime seconds; a
 * zero skips either step.
 */
using UnityEngine;

public class BaseRendition : BaseUI
{
  public void Run(float a_CloseTime = 0.0f, float a_LostTime = 0.0f)
  {
    this.OpenRq(null);
    if ((double) a_CloseTime != 0.0)
      this.Invoke("CloseRq", a_CloseTime);
    if ((double) a_LostTime == 0.0)
      return;
    Object.Destroy(this.gameObject, a_LostTime);
  }

  public override void AllDestroyGameObjectAndCtrl()
  {
  }
}
