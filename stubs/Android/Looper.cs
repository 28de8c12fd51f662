// Stand-in for the phone's main thread: one thread runs posted work and timers in due order, with a
// SynchronizationContext that posts back to it. Its clock moves only when told (AdvanceTime, or Loop()
// which follows real time), so a test runs 10 s or 1 h timers without waiting.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        public static Looper MainLooper { get; } = new Looper();

        readonly object gate = new object();
        readonly List<(TimeSpan due, long seq, Action action)> queue = new List<(TimeSpan, long, Action)>();
        readonly Thread thread;
        long seq;
        TimeSpan target;
        bool busy;

        /// <summary>Exceptions that escaped posted work: on a phone each would have closed the app.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        public TimeSpan Now { get; private set; }

        Looper()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public void Post(Action action) => PostDelayed(action, TimeSpan.Zero);

        public void PostDelayed(Action action, TimeSpan delay)
        {
            lock (gate)
            {
                var item = (Now + delay, seq++, action);
                int i = queue.FindIndex(q => q.due > item.Item1);
                queue.Insert(i < 0 ? queue.Count : i, item);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Moves the clock forward, runs the work that falls due on the way, and returns once idle.</summary>
        public void AdvanceTime(TimeSpan time)
        {
            lock (gate)
            {
                var until = Now + time;
                if (until > target) target = until;
                Monitor.PulseAll(gate);
                while (Now < until || busy || queue.Count > 0 && queue[0].due <= Now)
                    Monitor.Wait(gate);
            }
        }

        /// <summary>Keeps the caller here for good, the clock following real time, as the phone's main loop does.</summary>
        public static void Loop()
        {
            var clock = Stopwatch.StartNew();
            var last = TimeSpan.Zero;
            while (true)
            {
                Thread.Sleep(20);
                var now = clock.Elapsed;
                MainLooper.AdvanceTime(now - last);
                last = now;
            }
        }

        /// <summary>Runs the action on the main thread and waits for it; its exception is thrown here.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrentThread) return func();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        /// <summary>Waits, in real time, until the condition (checked on the main thread) holds.</summary>
        public bool WaitUntil(Func<bool> condition, TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (!Invoke(condition))
            {
                if (clock.Elapsed > timeout) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Drops the work not yet run (a test's leftovers) and the errors kept.</summary>
        public void Clear()
        {
            lock (gate)
            {
                queue.Clear();
                Errors.Clear();
            }
        }

        void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Action action;
                lock (gate)
                {
                    while (queue.Count == 0 || queue[0].due > Now && queue[0].due > target)
                    {
                        if (Now < target) Now = target;
                        Monitor.PulseAll(gate);
                        Monitor.Wait(gate);
                    }
                    if (queue[0].due > Now) Now = queue[0].due;
                    action = queue[0].action;
                    queue.RemoveAt(0);
                    busy = true;
                }
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    lock (gate) Errors.Add(ex);
                    Console.Error.WriteLine(ex);
                }
                lock (gate)
                {
                    busy = false;
                    Monitor.PulseAll(gate);
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
