/*
 * Recycles TimesMoneyAni effects for money earned with a multiplier. Each entry is built from
 * three prefab instances: a money animation under aniParent, timesAni1 under the iconG child and
 * timesAni2 under the txtG child of the second parent. Pop reuses the first idle entry, or adds a
 * new one, and wakes it with the amount and a position. Push marks an entry idle and puts it to
 * sleep, and entries are never removed.
 */
using game.ani;
using game.model;
using game.ui;
using System.Collections.Generic;
using UnityEngine;
using utils;

namespace game.model
{
    /// <summary>
    /// 金钱*倍数产出 动画池
    /// </summary>
    public class TimesMoneyAniPool
    {
        /// <summary>
        /// 载体图片动画
        /// </summary>
        GameObject baseTimesAni;


        /// <summary>
        /// 金币动画
        /// </summary>
        GameObject baseMoneyAni;

        /// <summary>
        /// timesA
        /// </summary>
        GameObject baseTimesAni1;

        /// <summary>
        /// timesB
        /// </summary>
        GameObject baseTimesAni2;

        Transform aniParent;

        Transform txtG;
        Transform iconG;

        /// <summary>
        /// 动画池
        /// </summary>
        List<TimesMoneyAni> pool = new List<TimesMoneyAni>();

        /// <summary>
        /// 构造
        /// </summary>
        public TimesMoneyAniPool(Transform aniParent, Transform timesAniParent)
        {
            baseTimesAni1 = Resources.Load("Prefab/ani/timesAni1") as GameObject;
            baseTimesAni2 = Resources.Load("Prefab/ani/timesAni2") as GameObject;
            baseMoneyAni = Resources.Load("Prefab/ani/shipMoneyAni") as GameObject;
            this.aniParent = aniParent;
            // Both layers are found by name under timesAniParent; the icon and text copies of
            // every entry are placed in these two groups.
            txtG = timesAniParent.Find("txtG");
            iconG = timesAniParent.Find("iconG");
        }

        /// <summary>
        /// 创建新对象
        /// </summary>
        protected TimesMoneyAni CreateNewPoolObject()
        {
            GameObject moneyObj = UnityEngine.Object.Instantiate(baseMoneyAni, aniParent);
            GameObject timesObj1 = UnityEngine.Object.Instantiate(baseTimesAni1, iconG);
            GameObject timesObj2 = UnityEngine.Object.Instantiate(baseTimesAni2, txtG);
            // The new entry starts idle and asleep; Pop marks it busy right after adding it to the
            // list.
            TimesMoneyAni item = new TimesMoneyAni(moneyObj, timesObj1, timesObj2) { inPool = true };
            item.Sleep();
            item.pool = this;
            return item;
        }

        /// <summary>
        /// 弹出产品
        /// </summary>
        public virtual TimesMoneyAni Pop(Value money, Vector2 pos)
        {
            // Reuse follows list order: the earliest idle entry wins.
            TimesMoneyAni result = null;
            foreach (TimesMoneyAni item in pool)
            {
                if (item.inPool == true)
                {
                    result = item;
                    break;
                }
            }
            if (result == null)
            {
                result = CreateNewPoolObject();
                pool.Add(result);
            }

            result.inPool = false;
            result.WakeUp(money, pos);
            return result;
        }

        /// <summary>
        /// 收回产品
        /// </summary>
        public virtual void Push(TimesMoneyAni poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }

    }
}
