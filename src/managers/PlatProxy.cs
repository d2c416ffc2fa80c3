/*
 * Passes sign-in, leaderboard and share calls to a static Android Java class, which Init creates
 * only when running on Android. SetSignPlat stores the platform name and signs in at once. Sign-in
 * and sign-out replies come back synchronously as JSON and are parsed into SharedInfo. On status 0
 * they update Proxies.player.vo.signPlat and dispatch an event; any other status dispatches
 * nothing.
 */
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
        AndroidJavaClass androdPlugin;
        public void Init()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Left null on other platforms, and every plugin call below goes through this
                // object.
                androdPlugin = new AndroidJavaClass("com.lorronex.tools.Plat");
            }
        }

        public void SetSignPlat(string plat)
        {
            currPlat = plat;
            SignIn();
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


                // Carries the platform that was signed out, captured before signPlat is cleared.
                PlatEvent e = new PlatEvent("退出登录成功");
                e.outPlat = outPlat;
                DispatchEvent(e);
            }
        }


        public void ShowSignin()
        {
            // Only raises the event; its listeners decide how the sign-in choice is shown.
            DispatchEvent("显示登录");
        }

        void SignIn()
        {
            OnSignIn(SharedInfo.CreateFromJSON(androdPlugin.CallStatic<string>("signIn", currPlat)));
        }

        public void SignOut()
        {
            OnSignOut(SharedInfo.CreateFromJSON(androdPlugin.CallStatic<string>("signOut", currPlat)));
        }

        public void ShowRank()
        {
            androdPlugin.CallStatic("showRank", rankKey);
        }

        public void SubmitScore(long m)
        {
            androdPlugin.CallStatic("submitScore", rankKey, m);
        }

        public void Share(string shareStr)
        {
            androdPlugin.CallStatic("share", shareStr);
        }
    }
}
