using UnityEngine;

/// <summary>
/// Base of a scene controller that SQManager starts with Run, asks to close with CloseRq and polls with IsClose.
/// </summary>
public abstract class BaseSQ : MonoBehaviour
{
    public abstract void Run();
    public abstract void CloseRq();
    public abstract void HandleError(string responceCode);
    public abstract bool IsClose();
}
