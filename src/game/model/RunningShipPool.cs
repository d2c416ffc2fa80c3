/*
 * Recycles RunningShip objects. Each is built from a runningShip prefab under the ship parent plus
 * a fill prefab under the unload parent. Pop takes the first idle entry or grows the list by one,
 * marks it busy and wakes it with a ship and road id. Push marks an entry idle and puts it to
 * sleep. Every entry shares the center line and event dispatcher given to the constructor, and
 * nothing is ever removed from the list.
 */
using game.ani;
using game.events;
using game.ui;
using managers.protobufvo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game.model
{
    /// <summary>
    /// 产品生产大池子
    /// </summary>
    public class RunningShipPool
    {
        /// <summary>
        /// 基本动画
        /// </summary>
        GameObject baseObj;
        GameObject baseFillObj;
        Transform parent;
        Transform unloadParent;
        Vector3 centerLine;
        GameEventDispather dispatcher;

        /// <summary>
        /// 动画池
        /// </summary>
        List<RunningShip> pool = new List<RunningShip>();

        /// <summary>
        /// 构造
        /// </summary>
        public RunningShipPool(Transform parent,Transform unloadParent,Vector3 centerLine,GameEventDispather dispatcher)
        {
            this.parent = parent;
            this.unloadParent = unloadParent;
            this.centerLine = centerLine;
            this.dispatcher = dispatcher;
            baseObj = Resources.Load("Prefab/runningShip") as GameObject;
            baseFillObj = Resources.Load("Prefab/fill") as GameObject;
        }

        /// <summary>
        /// 创建新对象
        /// </summary>
        protected RunningShip CreateNewPoolObject()
        {
            // Each entry owns two instances placed under different parents, and both are passed to
            // one RunningShip.
            GameObject obj = UnityEngine.Object.Instantiate(baseObj, parent);
            GameObject fillObj = UnityEngine.Object.Instantiate(baseFillObj, unloadParent);
            RunningShip item = new RunningShip(obj, fillObj, centerLine, dispatcher) { inPool = true };
            item.Sleep();
            item.pool = this;
            return item;
        }

        /// <summary>
        /// 弹出产品
        /// </summary>
        public virtual RunningShip Pop(ShipDetail ship, int roadid)
        {
            RunningShip result = null;
            // Linear scan: idle entries are found by their inPool flag, so list order decides
            // which one is reused.
            foreach (RunningShip item in pool)
            {
                if (item.inPool == true)
                {
                    result = item;
                    break;
                }
            }
            if (result == null){
                result = CreateNewPoolObject();
                pool.Add(result);
            }
           
            // inPool is cleared before WakeUp so the entry is already marked busy while it sets
            // itself up.
            result.inPool = false;
            result.WakeUp(ship, roadid);
            return result;
        }

        /// <summary>
        /// 收回产品
        /// </summary>
        public virtual void Push(RunningShip poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }

    }
}
