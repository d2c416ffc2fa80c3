using UnityEngine;

namespace param
{
    [System.Serializable]
  public  class LvData : MonoBehaviour
    {
        public int initLv; //玩家初始等级
        public int initExp; //玩家初始经验
        public int initSeats; //玩家初始营位
        public int runShipAddNum; //玩家运行船条数 升级等级增加数量
        public int runShipMax; //玩家运行船条数 增加最大数量
        public int seatsAddNum; //玩家营位数 升级等级增加数量
        public int seatsMax; //玩家初始营位最大数量
        public int extraLv; //奖励船只数量的等级 公式(num=lv-extraLv,num=num<1?1:num)
        public int extraLvProfit; //奖励船只增加万分比利润 公式(profit=1+(num*extraLvProfit)/100)
        public int mergeExp; //合并船只得到经验公式(合并船只的血统值*mergeExp)
        public int upgradeVar_a; //升级需要经验 a
        public int upgradeVar_b; //升级需要经验 b
        public int GetUpExp(int lv)
        {
            // Experience needed at level lv grows linearly. With a = 100 and b = 50, level 3 needs
            // 3*100+50 = 350.
            return lv * upgradeVar_a + upgradeVar_b;
        }
    }
}
