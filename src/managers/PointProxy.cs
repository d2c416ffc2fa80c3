/*
 * Records statistics entries. Init records a login with loginGame true, and Record also takes an
 * ad id, a newbie step and an unlocked ship id.
 */
using com.xun;
using com.xun.events;
using UnityEngine;

namespace managers
{
    public class PointProxy
    {
        private const string url = "http://stats.example/index.php/Admin/Analysis/index";
        public void Init()
        {
            Record(true);
        }

        public void Record(bool loginGame, int adid = 0, int newbieStep = 0, int unlockShip = 0)
        {
            return;
        }
        private void Loaded(com.xun.events.Event obj)
        {
            Debug.Log(obj);
        }
    }
}
