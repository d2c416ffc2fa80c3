/*
 * Tuning values set on a component. The helpers turn a ship id into run, unload and total times
 * and a profit, and they draw random appearance times and ship ids through XMath.
 */
using UnityEngine;
using utils;
using framework.utils;

namespace param
{
    [System.Serializable]
    public class VarData : MonoBehaviour
    {
        public Value initMoney;
        public float firstShipMultiply;//第一级船的出产倍率
        public float bigShipMultiply; // 增加船只倍率
        public float sellPrice; // 船只拆卸时利润的倍率
        public float earnBaceValue;//金币产量基础 公式(产量 = earnBaceValue * 2^等级)
        public float fullPlus;//满航等级的金币产量加成
        public float firstShipRunTime;  // 第一级时船只运行时间
        public float bigShipRunTimeMinus;//船只等级增加时运行时间的下降时间 高级船比一级船运行快
        public float stopTimeMultiply;//等待倍率 公式(船只等待时间=GetRunTime（船的等级）*stopTimeMultiply)
        public float offlineMultiply;//离线的推算倍率
        public float ShipAppearMinTime; //船只随机出现最小时间
        public float ShipAppearMaxTime; //船只随机出现最大时间
        public int ShipAppearMinVar; //船只出现最大岭域内
        public int ShipAppearMaxVar; // 船只出现最小岭域
        public float aotoOpenTime; // 自动打开宝箱时间
        public float chestAppearMinTime; // 宝箱随机出现最小时间
        public float chestAppearMaxTime; // 宝箱随机出现最大时间
        public float chestExistTime; // 宝箱存在时间
        public float chestClickMultiply; // 点击宝箱奖励金币的时间倍率
        public int chestClickMaxNum; // 点击宝箱的最大次数
        public float chestSpdMultiply; // 点击宝箱合船速度
        public float shipUpgradeOdds; // 腾飞次数的机率
        //////////////////////////////////////////////////////////////////////
        public int speedNormal; // 普通贸易
        public int speedFast; // 加速贸易
        public int fastTime; // 加速贸易倒计时
        public int interLevel; // 进入解锁插屏的等级
        public float interCd; // 插屏的CD时间
        public float interOdds; // 购买船只出插屏的机率
        public float percentOff; // 礼包的折扣
        public int percentOffLevel; // 礼包的最低等级
        public int percentOffCd; // 礼包的CD时间


        public float dataVer; // 数据版本

        /// <summary>
        /// 贸易时间取决于等级
        /// </summary>
        public float GetRunTime(int shipid)
        {
            // The general formula below gives the same value for id 1. With firstShipRunTime 10
            // and bigShipRunTimeMinus 1, ship 3 runs 10 - 1*2 = 8.
            if (shipid == 1) return firstShipRunTime;
            return firstShipRunTime - bigShipRunTimeMinus * (shipid - 1);
        }

        /// <summary>    
        /// 解锁完成到贸易完成的时间
        /// </summary>       
        public float GetUnloadTime(int shipid)
        {
            // With a run time of 8 and stopTimeMultiply 0.5, this gives 4.
            return GetRunTime(shipid) * stopTimeMultiply;
        }

        /// <summary>
        /// 锚定时间
        /// </summary>
        public float GetAllTime(int shipid)
        {
            var act = GetRunTime(shipid);
            // Run time plus unload time: 8 + 8*0.5 = 12 for the same values.
            return act + act * stopTimeMultiply;
        }

        /// <summary>
        /// 船只利润
        /// </summary>
        public Value GetProfit(int shipid)
        {
            // Doubles with each id: earnBaceValue 5 gives 5*2^3 = 40 for ship 3, and the double
            // result becomes a Value through an implicit conversion.
            return this.earnBaceValue * System.Math.Pow(2, shipid);
        }

        /// <summary>
        /// 离线收益  在线的离线倍率
        /// </summary>
        public Value GetOfflineProfit(Value per, double seconds)
        {
            // Linear in both the rate and the elapsed seconds: 10 per second for 60 seconds with
            // offlineMultiply 0.5 gives 300.
            return per * seconds * offlineMultiply;
        }

        public float GetShipAppearTime()
        {
            return XMath.GetRandom(ShipAppearMinTime, ShipAppearMaxTime);
        }

        public int GetShipAppearId(int max)
        {
            // Both bounds count down from max. With max 10, ShipAppearMinVar 3 and
            // ShipAppearMaxVar 1, the call receives 7 and 9, and any result of 0 or less is raised
            // to 1.
            int num = XMath.GetRandom(max - ShipAppearMinVar, max - ShipAppearMaxVar);
            if (num <= 0)
                num = 1;
            return num;
        }

        public float GetChestAppearTime()
        {
            return XMath.GetRandom(chestAppearMinTime, chestAppearMaxTime);
        }
    }


}
