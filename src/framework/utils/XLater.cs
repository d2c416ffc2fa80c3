/*
 * Defers actions to the next UPDATE event of a MonoFrameObject. CallLater queues an action once
 * and subscribes to UPDATE; on the next frame the handler unsubscribes and runs everything queued,
 * in queue order.
 */
using framework.gui;
using framework.gui.events;
using System;
using System.Collections.Generic;

/// <summary>
/// 推迟一帧运行
/// </summary>
namespace framework.utils
{
    public class XLater
    {
        private MonoFrameObject frameObj;
        private List<Action> funcArr;
        public XLater(MonoFrameObject mono)
        {
            frameObj = mono;
            funcArr = new List<Action>();
        }

        public void CallLater(Action func)
        {
            // An action already queued is ignored, so it runs once per flush. Delegates count as
            // equal when they have the same method and target.
            if (HasFunc(func))
                return;
            funcArr.Add(func);
            frameObj.AddEventListener(MonoEvent.UPDATE,OnFrame);
        }

        private void OnFrame(com.jallevia.events.Event e)
        {
            frameObj.RemoveEventListener(MonoEvent.UPDATE, OnFrame);
            // Takes a snapshot and clears the list before running, so an action that calls
            // CallLater is queued for the following frame instead of changing the list being
            // iterated.
            Action[] arr = new Action[funcArr.Count];
            funcArr.CopyTo(arr,0);
            funcArr.Clear();
            foreach (var item in arr)
            {
                item();
            }
        }

        private bool HasFunc(Action func)
        {
            return funcArr.IndexOf(func) != -1;
        }
    }
}
