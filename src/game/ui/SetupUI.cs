/*
 * Side settings menu that slides in and out over a fading overlay and holds a language list, an
 * ads panel, sign-in or sign-out, share, rank and a sound toggle. The constructor wires the
 * buttons, hides the panels and applies the stored volume, and Init selects the saved or default
 * language. The flags isExpand, isLangExpand and isAdExpand track the panels. The language and ads
 * panels close each other, and closing the menu closes whichever is open. A panel is switched on
 * before it slides in and off in its tween callback once its flag says closed.
 */
using managers;
using System.Collections.Generic;
using uihandler;
using plat;
using UnityEngine;
using UnityEngine.UI;
using utils;
using DG.Tweening;
using framwork.cc;

namespace game.ui
{
    public class SetupUI
    {
        private Transform menu;
        private Transform lang;
        private Transform open;
        private bool isExpand = false;
        private bool isLangExpand = false;
        private bool isAdExpand = false;
        private Image black;
        private TabGroup tab;
        private LocalTextFiled loginTxt;
        private void ClickRank()
        {
            Proxies.plat.ShowRank();
        }

        private void ClickShard()
        {
            Proxies.plat.Share("作为一名杰出的船长，我的帝国被我经营得如此强大。".c());
        }

        private void ClickSign()
        {
            // Signed in through either platform means sign out, otherwise the sign-in screen
            // opens; the menu then toggles, closing since the button sits in the open menu.
            var isFacebook = Proxies.player.vo.signPlat == PlatPlugins.signFacebook;
            var isgoogle = Proxies.player.vo.signPlat == PlatPlugins.signGoogle;
            if (isFacebook || isgoogle)
            {
                Proxies.plat.SignOut();
            }
            else
            {
                Proxies.plat.ShowSignin();
            }
            ClickMenu();
        }

        private Text langTxt;
        private Transform voiceOpen;
        private Transform voiceClose;
        private void ClickVoice()
        {
            Proxies.player.vo.noVolume = !Proxies.player.vo.noVolume;
            RefreshV();
        }

        private void RefreshV()
        {
            bool b = !Proxies.player.vo.noVolume;
            voiceOpen.gameObject.SetActive(b);
            voiceClose.gameObject.SetActive(!b);
            // Both channels go to 100 when sound is on and 0 when muted.
            int v = b ? 100 : 0;
            Proxies.sound.SetVolume(v, v);
        }

        private Transform ads;
        public SetupUI(Transform transform)
        {
            menu = transform.Find("menu");
            menu.GetChild<Button>("menuBtn").onClick.AddListener(ClickMenu);
            black = transform.GetChild<Image>("black");
            // The overlay also toggles the menu, so tapping outside the menu closes it.
            transform.GetChild<Button>("black").onClick.AddListener(ClickMenu);
            lang = menu.Find("lang");
            ads = menu.Find("ads");
            open = menu.Find("open");
            langTxt = open.GetChild<Text>("langTxt");


            open.GetChild<Text>("adTxt").gameObject.AddComponent<LocalTextFiled>().SetText("获取免广告版本".c());
            open.GetChild<Text>("gameTxt").gameObject.AddComponent<LocalTextFiled>().SetText("更多游戏".c());
            open.GetChild<Text>("rankTxt").gameObject.AddComponent<LocalTextFiled>().SetText("排行榜".c());
            // Its text is set each time the menu opens, according to the sign-in state.
            loginTxt = open.GetChild<Text>("exitTxt").gameObject.AddComponent<LocalTextFiled>();
            open.GetChild<Text>("shardTxt").gameObject.AddComponent<LocalTextFiled>().SetText("分享".c());


            menu.GetChild<Button>("open/langBtn").onClick.AddListener(ClickLang);
            menu.GetChild<Button>("open/gameBtn").onClick.AddListener(ClickAdGame);
            menu.GetChild<Button>("open/exitBtn").onClick.AddListener(ClickSign);
            menu.GetChild<Button>("open/shardBtn").onClick.AddListener(ClickShard);
            menu.GetChild<Button>("open/rankBtn").onClick.AddListener(ClickRank);
            ads.GetChild<Button>("ad0").onClick.AddListener(ClickAd0);
            // All three panels start hidden, matching the flags' false start values.
            open.gameObject.SetActive(false);
            lang.gameObject.SetActive(false);
            ads.gameObject.SetActive(false);
            List<string> items = new List<string>();
            // Names are taken in C.list order, so a tab index is also a C.list index for
            // SelectLang and Init.
            foreach (var item in C.list)
            {
                items.Add(item.name);
            }
            //构建语言列表
            tab = new TabGroup(lang, SelectLang);
            tab.SetData(items.ToArray());
            //语音按钮
            var voiceBtn = open.GetChild<Button>("voiceBtn");
            voiceBtn.onClick.AddListener(ClickVoice);
            voiceOpen = voiceBtn.transform.Find("open");
            voiceClose = voiceBtn.transform.Find("close");
            RefreshV();
        }

        public void Init()
        {
            string lang;
            if (Proxies.player.vo.language == null)
            {
                lang = C.GetNormalLang();
            }
            else
            {
                lang = Proxies.player.vo.language;
            }
            int idx = 0;
            // The last matching entry wins; with no match idx stays 0 and the first language is
            // selected.
            for (int i = 0; i < C.list.Length; i++)
            {
                var item = C.list[i];
                if (item.type == lang)
                {
                    idx = i;
                }
            }
            tab.Select(idx,false);
        }

        private void SelectLang(int idx)
        {
            var item = C.list[idx];
            // Stores the choice through the player proxy, then shows its name on the menu button.
            Proxies.player.ChangeLanguage(item.type);
            langTxt.text = item.name;
        }

        /// <summary>
        /// Slide offset: the menu sits at local x 0 when open and 460 when closed; the two panels
        /// sit at 460 when open and 0 when closed.
        /// </summary>
        const int w = 460;
        private void ClickMenu()
        {
            isExpand = !isExpand;
            menu.DOLocalMoveX(isExpand ? 0 : w, 0.3f);
            // AniDone runs when the 0.3 s fade ends and hides the overlay and panel if the menu is
            // closed by then.
            black.DOColor(isExpand ? Color.white : Color.clear, 0.3f)
                .onComplete = AniDone;
            if (isExpand)
            {
                black.gameObject.SetActive(true);
                open.gameObject.SetActive(true);
                var isFacebook = Proxies.player.vo.signPlat == PlatPlugins.signFacebook;
                var isgoogle = Proxies.player.vo.signPlat == PlatPlugins.signGoogle;
                // Share shows only for the signFacebook platform and rank only for signGoogle.
                open.Find("shardBtn").gameObject.SetActive(isFacebook);
                open.Find("shardTxt").gameObject.SetActive(isFacebook);
                open.Find("rankBtn").gameObject.SetActive(isgoogle);
                open.Find("rankTxt").gameObject.SetActive(isgoogle);
                loginTxt.SetText(isgoogle || isFacebook ? "退出登录" : "帐号登录");
            }
            else
            {
                // Open panels are closed through their own click handlers so their flags and
                // slides stay in step.
                if (isAdExpand)
                {
                    ClickAdGame();
                }
                if (isLangExpand)
                {
                    ClickLang();
                }
            }
        }
        private void AniDone()
        {
            // The current flag is read, so after quick toggling a late callback still leaves the
            // right visibility.
            black.gameObject.SetActive(isExpand);
            open.gameObject.SetActive(isExpand);
        }

        private void ClickLang()
        {
            // Each panel handler calls the other only when that panel is open, and that call flips
            // its flag to closed, so the two never call each other back and forth.
            if (isAdExpand)
            {
                ClickAdGame();
            }
            isLangExpand = !isLangExpand;
            lang.DOLocalMoveX(isLangExpand ? w : 0, 0.3f).onComplete = LangAniDone;
            if (isLangExpand)
            {
                lang.gameObject.SetActive(true);
            }
        }
        private void LangAniDone()
        {
            lang.gameObject.SetActive(isLangExpand);
        }

        private void ClickAdGame()
        {
            if (isLangExpand)
            {
                ClickLang();
            }
            isAdExpand = !isAdExpand;
            ads.DOLocalMoveX(isAdExpand ? w : 0, 0.3f).onComplete = adsAniDone;
            if (isAdExpand)
            {
                ads.gameObject.SetActive(true);
            }
        }
        private void adsAniDone()
        {
            ads.gameObject.SetActive(isAdExpand);
        }

        private void ClickAd0()
        {
            // Opens a store page for a fixed package id through the plugin proxy.
            Proxies.plugins.ShowGooglePlay("com.wifi.oceantradeking");
        }
    }
}
