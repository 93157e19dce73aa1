// Stand-in plumbing for Unity's main thread: work done on a background thread (the HTTP requests of UnityWebRequest
// and WWW) hands back an Action that EngineHost.Step applies at the start of the next frame, so the scripts only see
// its results on the main thread. Drain first waits for background work still running (a loopback answer takes far
// less than a frame would), so a request sent during one frame is done in the next, whatever the machine's speed.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class MainThreadQueue
    {
        private const int MaxWaitMs = 15000;   // above UnityWebRequest's 10 s timeout
        private static readonly object gate = new object();
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static int running;

        internal static void Post(Action action)
        {
            lock (gate) queue.Enqueue(action);
        }

        internal static void Background(Func<Action> work)
        {
            lock (gate) running++;
            Task.Run(() =>
            {
                Action done = null;
                try { done = work(); }
                finally { lock (gate) { if (done != null) queue.Enqueue(done); running--; Monitor.PulseAll(gate); } }
            });
        }

        internal static void Drain()
        {
            Action[] ready;
            lock (gate)
            {
                long deadline = Environment.TickCount64 + MaxWaitMs;
                while (running > 0 && Environment.TickCount64 < deadline) Monitor.Wait(gate, (int)Math.Max(1, deadline - Environment.TickCount64));
                ready = queue.ToArray();
                queue.Clear();
            }
            foreach (var action in ready) action();
        }
    }
}
