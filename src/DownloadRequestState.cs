/*
 * Download states with values Ready 0, Downloading 1, Success 2 and Error 3.
 */
using UnityEngine;

// ダウンロード状態
public enum DownloadRequestState
{
    Ready = 0,
    Downloading,
    Success,
    Error
} ;
