/*
 * Gives code that is not a MonoBehaviour a shared host component for running coroutines. It also
 * defines simple types that wrap an action with a delay and collect them in a list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AsyncTaskScript : MonoBehaviour
{
    private const string GameObjectName = "[AsyncTaskScript]";
    private static AsyncTaskScript _instance;
    public static AsyncTaskScript Instance
    {
        get
        {
            // Outside play mode no host object is created and callers receive null.
            if (!Application.isPlaying) return null;

            // After the first successful access the cached component is returned, so only one host
            // object is made.
            if (_instance != null) return _instance;

            var gameObject = new GameObject(GameObjectName);

            // The host survives scene loads, so coroutines started on it keep running across scene
            // changes.
            DontDestroyOnLoad(gameObject);

            _instance = gameObject.GetComponent<AsyncTaskScript>()
                        ?? gameObject.AddComponent<AsyncTaskScript>();

            return _instance;
        }
    }
}

class SimpleTaskScheduler
{
    private DelayedWorkQueue _queue = new DelayedWorkQueue();

    public void Schedule(Action task, float delay)
    {
        var futureTask
            = new ScheduledFutureTask(task, delay, 0);
        _queue.Add(futureTask);
    }

    public void AddDelayTask(Action task, float delayTime)
    {
        new ScheduledFutureTask(task, delayTime, 0);
    }
}

class ScheduledFutureTask
{
    private Action _task;
    private float _time;
    private readonly long _period;

    /// <summary>
    /// period defaults to 0, and every caller shown passes 0.
    /// </summary>
    public ScheduledFutureTask(Action task, float time, long period = 0)
    {
        _task = task;
        _time = time;
        _period = period;
    }
}

class DelayedWorkQueue
{
    private List<ScheduledFutureTask> _queue = new List<ScheduledFutureTask>();

    public void Add(ScheduledFutureTask task)
    {
        _queue.Add(task);
    }
}
