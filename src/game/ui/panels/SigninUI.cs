using framework;
using framwork.cc;
using game.ani;
using managers;
using plat;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui.panels
{
    /// <summary>
    /// Sign-in platform picker, shown at start only when the player has no saved platform, and
    /// on request from the settings menu.
    /// </summary>
    public class SigninUI
    {
        private Transform transform;
        private Button closeBtn;

        public SigninUI(Transform transform)
        {
            this.transform = transform;
            this.closeBtn = transform.GetChild<Button>("closeBtn");

            closeBtn.onClick.AddListener(ClickClose);
            transform.GetChild<Button>("plats/fb").onClick.AddListener(ClickFb);
            transform.GetChild<Button>("plats/google").onClick.AddListener(ClickGoogle);
        }

        public void Init()
        {
            if (string.IsNullOrEmpty(Proxies.player.vo.signPlat))
            {
                this.transform.gameObject.SetActive(true);
            }
            else
            {
                // A saved platform is applied at once without showing the picker.
                Proxies.plat.SetSignPlat(Proxies.player.vo.signPlat);
            }
        }

        /// <summary>
        /// Opens the picker on request (PlatProxy.ShowSignin, from the settings menu).
        /// </summary>
        public void Show()
        {
            this.transform.gameObject.SetActive(true);
        }

        void ClickGoogle()
        {
            Proxies.plat.SetSignPlat(PlatPlugins.signGoogle);
            ClickClose();
        }

        void ClickFb()
        {
            Proxies.plat.SetSignPlat(PlatPlugins.signFacebook);
            ClickClose();
        }

        /// <summary>
        /// Closing without a choice leaves signPlat empty, so the picker shows again at the next
        /// Init.
        /// </summary>
        void ClickClose()
        {
            this.transform.gameObject.SetActive(false);
        }
    }
}
