/*
 * Download callbacks: per-worker progress and success, error codes, and a final error count.
 */
using UnityEngine;

public interface ICommonDownloader
{
    void OnWorkerDownloading(int index, float progress);
    void OnWorkerSuccess(int index, int leftCount, float elapsedTime);
    void OnWorkerError(string errorCode);
    void OnFinished(int errorCount);
}
