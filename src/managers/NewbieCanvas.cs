/*
 * Drives the newbie tutorial as a step machine stored in Proxies.player.vo.newbieStep. Init caches
 * the buttons, subscribes to five player events and calls Guide. Guide removes the previous hint,
 * records the step and shows the hint for the current step. Each event handler advances the step
 * only from one specific earlier step and then calls Guide again, so steps run from 1 to 5 in
 * order, and any other value ends the tutorial.
 */
using game.ui;
using UnityEngine;

namespace managers
{
    public class NewbieCanvas : MonoBehaviour
    {
        Transform mallBtn;
        Transform buy1Btn;
        Transform spdBtn;

        ShipRoadPanel roadPanel;
        game.ShipFactoryPanel factory;

        public void Init(game.ShipFactoryPanel factory, ShipRoadPanel roadPanel)
        {
  
            this.factory = factory;
            this.roadPanel = roadPanel;
            mallBtn = transform.Find("buyG/mallBtn");
            buy1Btn = transform.Find("buyG/buy1Btn");
            spdBtn = transform.Find("spdBtn");
            // The speed button stays hidden through the guided steps and is shown again only by
            // Guide's default branch.
            spdBtn.gameObject.SetActive(false);
            Proxies.player.AddEventListener("买了一个船只", BuyShip);
            Proxies.player.AddEventListener("合并船只", MergeShip);
            Proxies.player.AddEventListener("贸易完成", Business);
            Proxies.player.AddEventListener("BeginRun", BeginRun);
            Proxies.player.AddEventListener("ReturnRun", ReturnRun);
            Guide();
        }

        void Guide()
        {
            // Guide4 creates no hint, so ani can still refer to a destroyed object; Unity's
            // overloaded null check treats that as null, so Destroy is not called on it twice.
            if (ani != null)
            {
                Destroy(ani.gameObject);
            }
            // Records the step being entered on every call, including the last call that ends the
            // tutorial.
            Proxies.point.Record(false, 0, Proxies.player.vo.newbieStep);
            switch (Proxies.player.vo.newbieStep)
            {
                case 1:
                    Guide1();
                    break;
                case 2:
                    Guide2();
                    break;
                case 3:
                    Guide3();
                    break;
                case 4:
                    Guide4();
                    break;
                case 5:
                    Guide5();
                    break;
                // Any step outside 1 to 5, including the value ReturnRun sets, shows both buttons
                // again and calls NewbieEnd.
                default:
                    buy1Btn.gameObject.SetActive(true);
                    spdBtn.gameObject.SetActive(true);
                    Proxies.player.NewbieEnd();
                    break;

            }

        }
        Transform ani;
        void Guide1()
        {
            Debug.Log("Guide1");
            ani = Load("1");
            ani.position = buy1Btn.position;

        }

        void Guide2()
        {
            Debug.Log("Guide2");
            var box = factory.GetBox(1);
            ani = Load("2");
            ani.position = box.transform.position;
            buy1Btn.gameObject.SetActive(false);
        }

        void Guide3()
        {
            Debug.Log("Guide3");
            var box = factory.GetBox(0);
            ani = Load("3");
            ani.position = box.transform.position;
            buy1Btn.gameObject.SetActive(false);
        }

        void Guide4()
        {
            Debug.Log("Guide4");
            buy1Btn.gameObject.SetActive(false);
        }


        void Guide5()
        {
            Debug.Log("Guide5");
            ani = Load("1");
            var box = factory.GetBox(0);
            ani.position = box.transform.position;
            buy1Btn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Parents the new hint under this canvas, and the suffix picks the prefab; Guide5 reuses
        /// the step-1 prefab but places it over box 0.
        /// </summary>
        Transform Load(string s)
        {
            return (GameObject.Instantiate(Resources.Load("Prefab/newbie/newbie" + s), transform) as GameObject).transform;
        }

        private void BuyShip(com.xun.events.Event obj)
        {
            // Advances only after the purchase that brings the player's ship list to exactly two
            // entries.
            if (Proxies.player.vo.newbieStep == 1 && Proxies.player.vo.shipList.Count == 2)
            {
                Proxies.player.vo.newbieStep = 2;
                Guide();
            }
        }

        private void MergeShip(com.xun.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 2)
            {
                Proxies.player.vo.newbieStep = 3;
                Guide();
            }
           
        }


        /// <summary>
        /// Step 3 pointed at box 0; starting a run moves to step 4, which only hides the buy
        /// button.
        /// </summary>
        private void BeginRun(com.xun.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 3)
            {
                Proxies.player.vo.newbieStep = 4;
                Guide();
            }
        }

        private void Business(com.xun.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 4)
            {
                Proxies.player.vo.newbieStep = 5;
                Guide();
            }
        }
        private void ReturnRun(com.xun.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 5)
            {
                // This value is outside 1 to 5, so Guide takes its default branch and ends the
                // tutorial.
                Proxies.player.vo.newbieStep = 109128;
                Guide();
            }
        }
    }
}
