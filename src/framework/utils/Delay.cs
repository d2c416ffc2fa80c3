/*
 * Runs callbacks after a delay in seconds or in frames, polled from a MonoFrameObject's UPDATE
 * event, and also offers one sine easing curve. SetTimeOut queues items, and each Update finds the
 * due ones and then removes and calls them.
 */
using System;
using System.Collections.Generic;
using com.jallevia.events;
using framework.gui;
using framework.gui.events;
using UnityEngine;
using Event = com.jallevia.events.Event;

namespace framework.utils
{
    class TimeItem
    {
        public float beginTime;
        public float time;
        public System.Action call;
        public bool useFrame;
    }
    
    public class Delay
    {
        private List<TimeItem> itemList;
        private List<TimeItem> del;
        private String name;
        public Delay(MonoFrameObject mono)
        {
            itemList = new List<TimeItem>(20);
            del = new List<TimeItem>();

            mono.AddEventListener(MonoEvent.UPDATE, Update);
        }

        /// <summary>
        /// A delay of zero or less calls back at once without queuing. Frame mode counts Update
        /// calls, so with delay 3 the callback runs on the third Update after scheduling.
        /// </summary>
        public void SetTimeOut(System.Action call,float delay,bool useFrame = false)
        {
            if (delay <= 0)
            {
                call();
                return;
            }
            var item = new TimeItem();
            item.beginTime = useFrame ? 0 : Time.time;
            item.time = delay;
            item.call = call;
            item.useFrame = useFrame;

            itemList.Add(item);
        }

        /// <summary>
        /// Drops every pending callback, because there is no way to cancel a single one.
        /// </summary>
        public void ClearTimeOut()
        {
            itemList.Clear();
        }

        private void Update(Event e)
        {
            if (del.Count > 0)
            {
                del.Clear();
            }

            for (int i = 0; i < itemList.Count; i++)
            {
                var item = itemList[i];
                if (item.useFrame)
                {
                    item.beginTime++;
                    if (item.beginTime >= item.time)
                    {
                        del.Add(item);
                    }
                }
                else
                {
                    if (Time.time - item.beginTime >= item.time)
                    {
                        del.Add(item);
                    }
                }
            }

            // Due items are gathered first and called in a second pass, so a callback that
            // schedules or clears timeouts does not change itemList while the first loop walks it.
            for (int i = 0; i < del.Count; i++)
            {
                var item = del[i];
                itemList.Remove(item);
                item.call();
            }

        }
    }

    public class Equations
    {
        /// <summary>
        /// t is elapsed time, b the start value, c the total change and d the duration. So t = 0
        /// gives b, t = d/2 gives b + c/2, and t = d gives b + c.
        /// </summary>
        public static float easeInOutSine(float t, float b, float c, float d)
        {
            return (float)(-c / 2 * (System.Math.Cos(System.Math.PI * t / d) - 1) + b);
        }
    }
}
