/*
 * Runs work on thread-pool threads and hands each completion callback back to the main thread. Run
 * waits for a free slot and then queues the work. The worker adds its finished callback to a
 * shared queue if the work succeeds. Update drains that queue under a lock every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;

public class ThreadManager : MonoBehaviour
{
    private const int MAX_THREAD_COUNT = 10;
    private Queue<Action> m_FinishedCallbackQueues;
    private int m_RunThreadCount;
    
    private void Awake()
    {
        m_RunThreadCount = 0;
        m_FinishedCallbackQueues = new Queue<Action>();
        SA.m_ThreadManager = this;
    }
    private void Update()
    {
        lock (m_FinishedCallbackQueues)
        {
            if (m_FinishedCallbackQueues.Count == 0)
            {
                return;
            }
            foreach (Action callback in m_FinishedCallbackQueues)
            {
                callback.Invoke();
            }
            m_FinishedCallbackQueues.Clear();
        }
    }

    public void Run(Action runCallback, Action finishedCallback)
    {
        // Blocks the calling thread, polling every millisecond, while ten work items are running.
        while (m_RunThreadCount >= MAX_THREAD_COUNT)
        {
            Thread.Sleep(1);
        }
        Interlocked.Increment(ref m_RunThreadCount);
        ThreadPool.QueueUserWorkItem((object state) =>
        {
            try
            {
                runCallback();

                lock (m_FinishedCallbackQueues)
                {
                    // If runCallback throws, the exception is swallowed and no finished callback
                    // is queued. finishedCallback must not be null, because Update invokes each
                    // queued entry directly.
                    m_FinishedCallbackQueues.Enqueue(finishedCallback);
                }

                return;
            }
            catch
            {
                return;
            }
            finally
            {
                Interlocked.Decrement(ref m_RunThreadCount);
            }
        });
    }

    public int GetCurrentRunThreadCount()
    {
        return m_RunThreadCount;
    }
}
