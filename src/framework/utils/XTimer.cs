/*
 * Provides two kinds of timer. A static stopwatch, started when the class is first used, serves as
 * a millisecond clock through GetTimer. Instances call OnTimer every delay milliseconds, or every
 * delay frames when useFrame is set, driven by a MonoFrameObject's UPDATE event. Start subscribes
 * to that event and Stop unsubscribes, and isRunning tracks which was called last.
 */
using framework.gui;
using framework.gui.events;
using System;
using System.Diagnostics;

namespace framework.utils
{
    public class XTimer
    {
        private static readonly Stopwatch st;

        static XTimer()
        {
            st = new Stopwatch();
            st.Start();
        }

        public static long GetTimer()
        {
            return st.ElapsedMilliseconds;
        }

        private readonly Stopwatch watch = new Stopwatch();

        public int delay;


        /// <summary>
        /// Milliseconds since the instance stopwatch started; stays 0 in frame mode because the
        /// watch never runs there.
        /// </summary>
        public int runningTime
        {
            get
            {
                return (int)watch.ElapsedMilliseconds;
            }
        }
        private long lastFrameTime;
        private long currTime;

        public Action OnTimer;

        public MonoFrameObject mono;

        public bool isRunning;

        private bool useFrame;//使用帧计时，脱离真实时间
        
        public XTimer(MonoFrameObject mono, int delay = 1000, Action OnTimer = null, bool useFrame = false)
        {
            this.delay = delay;
            this.mono = mono;
            this.OnTimer = OnTimer;
            this.useFrame = useFrame;
        }

        /// <summary>
        /// Clears the accumulated time. In real-time mode a running watch is first stopped, which
        /// resets it and removes the listener, before it restarts from zero.
        /// </summary>
        public void Start()
        {
            currTime = 0;
            lastFrameTime = 0;
            if (!useFrame)
            {
                if (watch.IsRunning)
                {
                    Stop();
                }
                watch.Start();
            }
            mono.AddEventListener(MonoEvent.UPDATE, Update);
            isRunning = true;
        }

        public void Restart()
        {
            if (!useFrame)
            {
                watch.Reset();
            }
            Start();
        }

        public void Stop()
        {
            isRunning = false;
            if (!useFrame)
            {
                watch.Reset();
            }
            mono.RemoveEventListener(MonoEvent.UPDATE, Update);
        }

        /// <summary>
        /// Adds the time since the previous update, or one frame, to currTime, then removes whole
        /// periods while currTime is strictly above delay. OnTimer fires at most once per update
        /// however many periods passed: with delay 1000 and currTime 2500, two periods are removed,
        /// 500 remains and OnTimer runs once. In frame mode with delay 3, the first firing comes on
        /// the fourth frame and then every third frame.
        /// </summary>
        private void Update(com.jallevia.events.Event e)
        {
            if (!useFrame)
            {
                currTime += watch.ElapsedMilliseconds - lastFrameTime;
            }
            else
            {
                ++currTime;
            }
            var fired = false;
            while (currTime > delay)
            {
                currTime -= delay;
                fired = true;
            }

            if (fired)
            {
                // OnTimer is invoked without a check, so it must be set before the first period
                // completes.
                OnTimer();
            }

            lastFrameTime = watch.ElapsedMilliseconds;
        }
    }
}
