/*
 * Keeps merge effects for reuse. Pop returns the first idle MergeAni in the list, or creates one
 * from the comboShip prefab, and wakes it on a box. Push marks an effect idle and hides it; each
 * MergeAni calls Push on itself when its timer ends. The list only grows, so its size is the
 * largest number of effects ever playing at once.
 */
using game.ani;
using game.ui;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game.model
{
    /// <summary>
    /// 产品生产大池子
    /// </summary>
    public class MergeAniPool
    {
        /// <summary>
        /// 基本动画
        /// </summary>
        GameObject baseObj;


        /// <summary>
        /// 动画池
        /// </summary>
        List<MergeAni> pool = new List<MergeAni>();

        /// <summary>
        /// 构造
        /// </summary>
        public MergeAniPool()
        {
            baseObj = Resources.Load("Prefab/ani/comboShip") as GameObject;
        }

        /// <summary>
        /// 创建新对象
        /// </summary>
        protected MergeAni CreateNewPoolObject()
        {
            // Created with no parent; WakeUp later reparents it under the box face.
            MergeAni item = new MergeAni(UnityEngine.Object.Instantiate(baseObj)) { inPool = true };
            item.Sleep();
            item.pool = this;
            return item;
        }

        /// <summary>
        /// 弹出产品
        /// </summary>
        public virtual MergeAni Pop(ShipFactoryBox box)
        {
            MergeAni result = null;
            foreach (MergeAni item in pool)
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
           
            result.inPool = false;
            result.WakeUp(box);
            return result;
        }

        /// <summary>
        /// 收回产品
        /// </summary>
        public virtual void Push(MergeAni poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }

    }
}
