/*
 * Wraps UnityEngine.Debug line, ray and log calls behind one instance flag, so a caller can
 * silence its own debug output by building the object with on set to false or by clearing the
 * field later. Every drawing and logging method checks the flag first and returns before reaching
 * Debug when it is off. The two text-saving methods sit outside that switch: they append a line to
 * a log file whether or not the flag is set.
 */
using System;
using System.IO;
using UnityEngine;

public class BaseDebug
{
    /// <summary>
    /// Public and read on each call, so changing it at run time takes effect on the next draw or
    /// log call; it starts true, and the parameterless constructor keeps that value.
    /// </summary>
    public bool on = true;
    // --------------------------------------------------
    // コンストラクタ
    // --------------------------------------------------
    public BaseDebug()
    {
    }

    public BaseDebug(bool on)
    {
        this.on = on;
    }

    public void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawLine(start, end, color);
    }

    public void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawLine(start, end, color, duration, depthTest);
    }

    public void DrawLine(Vector3 start, Vector3 end)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawLine(start, end);
    }

    public void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawLine(start, end, color, duration);
    }

    public void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    public void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawRay(start, dir, color, duration);
    }

    public void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawRay(start, dir, color);
    }

    public void DrawRay(Vector3 start, Vector3 dir)
    {
        if (!on)
        {
            return;
        }

        Debug.DrawRay(start, dir);
    }

    public void Log(object message)
    {
        if (!on)
        {
            return;
        }

        Debug.Log(message);
    }

    public void LogError(object message)
    {
        if (!on)
        {
            return;
        }

        Debug.LogError(message);
    }

    public void LogException(Exception exception)
    {
        if (!on)
        {
            return;
        }

        Debug.LogException(exception);
    }

    public void LogWarning(object message)
    {
        if (!on)
        {
            return;
        }

        Debug.LogWarning(message);
    }

    public void LogFormat(string format, params object[] args)
    {
        if (!on)
        {
            return;
        }

        // The params array is passed on as the args array, so the placeholders in format are
        // filled exactly as a direct Debug.LogFormat call would fill them.
        Debug.LogFormat(format, args);
    }

    public void LogErrorFormat(string format, params object[] args)
    {
        if (!on)
        {
            return;
        }

        Debug.LogErrorFormat(format, args);
    }

    public void LogWarningFormat(string format, params object[] args)
    {
        if (!on)
        {
            return;
        }

        Debug.LogWarningFormat(format, args);
    }

    public void textSave(string txt)
    {

        // Opens the file in append mode and creates it if it does not exist; the relative path
        // resolves against the process working directory, one folder above it.
        StreamWriter sw = new StreamWriter("../LogData.txt", true);

        sw.WriteLine(txt);

        sw.Flush();
        sw.Close();
    }

    public void textSaveErr(string txt)
    {

        // Uses the same append pattern as textSave but writes to a separate file, so error lines
        // stay apart from ordinary ones.
        StreamWriter sw = new StreamWriter("../LogErr.txt", true);

        sw.WriteLine(txt);

        sw.Flush();
        sw.Close();
    }
}
