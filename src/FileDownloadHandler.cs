using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Writes a download straight into its file as the blocks arrive (CommonDownloader's workers), through a buffer the worker
/// keeps. Tells the progress, a stall longer than the timeout, and a write that failed for want of space.
/// </summary>
public class FileDownloadHandler : DownloadHandlerScript
{
	private string m_SavePath;
	private FileStream m_Stream;
	private int m_ContentLength;
	private int m_Received;
	private float m_LastReceiveTime;
	private string m_ErrorCode;

	public FileDownloadHandler(string savePath, byte[] buffer) : base(buffer)
	{
		m_SavePath = savePath;
		m_LastReceiveTime = Time.realtimeSinceStartup;
	}

	protected override bool ReceiveData(byte[] data, int dataLength)
	{
		m_LastReceiveTime = Time.realtimeSinceStartup;
		try
		{
			if (m_Stream == null)
			{
				m_Stream = new FileStream(m_SavePath, FileMode.Create, FileAccess.Write);
			}
			m_Stream.Write(data, 0, dataLength);
		}
		catch (IOException)
		{
			// A write that cannot go on (the disk is full) stops the download.
			m_ErrorCode = APIErrorDialogCtrl.ERROR_CODE_NOT_ENOUGHT_FREE_SIZE;
			Close();
			return false;
		}
		m_Received += dataLength;
		return true;
	}

	protected override void ReceiveContentLength(int contentLength)
	{
		m_ContentLength = contentLength;
	}

	protected override void CompleteContent()
	{
		if (m_Stream == null && m_ErrorCode == null)
		{
			// An empty file still leaves a file behind.
			File.WriteAllBytes(m_SavePath, new byte[0]);
		}
		Close();
	}

	public new float GetProgress()
	{
		if (isDone)
		{
			return 1f;
		}
		return m_ContentLength > 0 ? Mathf.Clamp01((float)m_Received / m_ContentLength) : 0f;
	}

	/// <summary>True when nothing has arrived for longer than timeout seconds.</summary>
	public bool IsTimeOut(float timeout)
	{
		return Time.realtimeSinceStartup - m_LastReceiveTime > timeout;
	}

	public string GetErrorCode()
	{
		return m_ErrorCode;
	}

	public void Close()
	{
		if (m_Stream != null)
		{
			m_Stream.Dispose();
			m_Stream = null;
		}
	}
}
