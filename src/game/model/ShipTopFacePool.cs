/*
 * Recycles the flying ship images (ShipTopFace) made from the feiFace prefab under one parent. Pop
 * prefers, in order, an idle face that last showed the same ship, then an idle face with no ship,
 * then a new one. Push marks a face idle and puts it to sleep.
 */
using framework.gui;
using game.events;
using game.ui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.model
{
    /// <summary>
    /// 工厂飞出的船的图片
    /// </summary>
    public class ShipTopFacePool
    {
        /// <summary>
        /// 基本动画
        /// </summary>
        GameObject baseObj;
        Transform parent;

        /// <summary>
        /// 动画池
        /// </summary>
        public List<ShipTopFace> pool = new List<ShipTopFace>();

        /// <summary>
        /// 构造
        /// </summary>
        public ShipTopFacePool(Transform parent)
        {
            this.parent = parent;
            baseObj = Resources.Load("Prefab/feiFace") as GameObject;
        }

        /// <summary>
        /// 创建新对象
        /// </summary>
        protected ShipTopFace CreateNewPoolObject()
        {
            ShipTopFace item = new ShipTopFace(UnityEngine.Object.Instantiate(baseObj, parent)) { inPool = true };
            item.Sleep();
            item.pool = this;
            return item;
        }

        /// <summary>
        /// 弹出产品
        /// </summary>
        public virtual ShipTopFace Pop(managers.protobufvo.ShipDetail ship)
        {
            ShipTopFace result = null;
            ShipTopFace item;
            for (int i = 0; i < pool.Count; i++)
            {
                item = pool[i];
                // First pass: match on ship with ==, so an idle face already set up for this ship
                // is reused.
                if (item.inPool == true && item.ship==ship)
                {
                    result = item;
                    break;
                }
            }
            if (result == null)
            {
                for (int i = 0; i < pool.Count; i++)
                {
                    item = pool[i];
                    // Second pass: an idle face whose ship is null. Idle faces holding some other
                    // ship are never taken; a new face is made instead.
                    if (item.inPool == true && item.ship==null)
                    {
                        result = item;
                        break;
                    }
                }
            }
            if (result == null)
            {
                result = CreateNewPoolObject();
                pool.Add(result);
            }

            result.inPool = false;
            result.WakeUp(ship);
            return result;
        }

        /// <summary>
        /// 收回产品
        /// </summary>
        public virtual void Push(ShipTopFace poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }

    }
}
