/*
 * Holds play behind a real-name form. Fcm shows its panel with the RealName form when the proxy's
 * Load reports not ok. On each CHANGED event it hides the panel if vo.ok is set, or swaps the form
 * for FcmAlert, whose button quits the application. RealName checks the name and ID format locally
 * and only then passes them to Proxies.fcm.RealName.
 */
using com.jallevia.events;
using managers;
using UnityEngine;
using UnityEngine.UI;
using utils;
using Event = com.jallevia.events.Event;

namespace game.ui
{
    public class Fcm
    {
        private RealName realName;
        private FcmAlert alert;
        private Transform transform;
        public Fcm(Transform transform)
        {
            // The listener is added in the constructor, so Changed can run before Init and on
            // every later CHANGED event.
            Proxies.fcm.AddEventListener(Event.CHANGED, Changed);
            this.transform = transform;
            realName = new RealName(transform.Find("renzheng"));
            alert = new FcmAlert(transform.Find("alert"));
            alert.SetActive(false);
            realName.SetActive(true);
        }

        public void Init()
        {
            // Init reads the result returned by Load, while Changed reads vo.ok on the proxy.
            if (!Proxies.fcm.Load().ok)
            {
                transform.gameObject.SetActive(true);
                realName.SetActive(true);
            }
            else
            {
                transform.gameObject.SetActive(false);
            }
        }

        private void Changed(Event obj)
        {
            Proxies.player.Alert("实名认证成功");
            if (!Proxies.fcm.vo.ok)
            {
                realName.SetActive(false);
                alert.SetActive(true);
            }
            else
            {
                transform.gameObject.SetActive(false);
            }
        }
    }

    public class RealName
    {
        private InputField nameTxt;
        private InputField idTxt;
        private Transform transform;
        public RealName(Transform transform)
        {
            this.transform = transform;
            nameTxt = transform.GetChild<InputField>("nameTxt");
            idTxt = transform.GetChild<InputField>("idTxt");
            transform.GetChild<Button>("btn").onClick.AddListener(ClickHandler);
        }

        private void ClickHandler()
        {
            string id = idTxt.text;
            string name = nameTxt.text;
            // Either check failing shows the alert and returns, so nothing is sent to the proxy.
            if (!CheckId(id) || !IsCN(name))
            {
                Proxies.player.Alert("您输入的姓名和身份证号码不匹配");
                return;
            }
            Proxies.fcm.RealName(id,name);
        }
        #region 验证字符串是否为中文
        //验证字符串是否为中文
        private static bool IsCN(string strInput)
        {
            // Anchored match of 2 to 10 characters in the range U+4E00 to U+9FA5; any other
            // character, such as a space or a Latin letter, fails.
            return System.Text.RegularExpressions.Regex.IsMatch(strInput, "^[\u4e00-\u9fa5]{2,10}$");
        }
        #endregion
        #region 验证身份证 
        //验证身份证
        private bool CheckId(string idcard)
        {
            // Only the layout is checked: 15 digits, 18 digits, or 17 digits plus a digit or X in
            // either case. No check digit is computed.
            if (!System.Text.RegularExpressions.Regex.IsMatch(idcard, @"^(\d{15}$|^\d{18}$|^\d{17}(\d|X|x))$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                return false;
            }
            return true;
        }
        #endregion
        public void SetActive(bool bl)
        {
            transform.gameObject.SetActive(bl);
        }
    }

    public class FcmAlert
    {
        private Transform transform;
        public FcmAlert(Transform transform)
        {
            this.transform = transform;
            transform.GetChild<Button>("btn").onClick.AddListener(ClickHandler);
        }
        private void ClickHandler()
        {
            // Application.Quit does nothing in the editor.
            Application.Quit();
        }

        public void SetActive(bool bl)
        {
            transform.gameObject.SetActive(bl);
        }
    }
}
