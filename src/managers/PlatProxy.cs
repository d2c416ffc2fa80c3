using com.xun.events;
using managers.events;
using UnityEngine;
using Event = com.xun.events.Event;
namespace managers
{
    public class PlatProxy : EventDispatcher
    {
        string currPlat;
        const string rankKey = "highscores";
        public void Init()
        {

        }

        public void SetSignPlat(string plat)
        {
        }


        void NewbieEnd(Event e)
        {
        }

        void UpdateLv(Event e)
        {
        }

        private void OnSignIn(SharedInfo info)
        {
            if (info.status == 0)
            {
                Proxies.player.vo.signPlat = currPlat;
                Debug.Log("signPlat:" + currPlat);
                DispatchEvent("登录成功");
            }

        }

        private void OnSignOut(SharedInfo info)
        {

            if (info.status == 0)
            {
                string outPlat = Proxies.player.vo.signPlat;
                Proxies.player.vo.signPlat = null;


                PlatEvent e = new PlatEvent("退出登录成功");
                e.outPlat = outPlat;
                DispatchEvent(e);
            }
        }


        public void ShowSignin()
        {
        }

        void SignIn()
        {
        }

        public void SignOut()
        {
        }

        public void ShowRank()
        {
        }

        public void SubmitScore(long m)
        {
        }

        public void Share(string shareStr)
        {
        }
    }
}
