/*
 * Handles one factory slot. The constructor finds the bg, hit, icon, ani, face and lv children and
 * builds the ShipBoxFace that handles dragging. The box mirrors the face's ship in its own ship
 * field, so ShowShip, ShowGift and Clear set both. Show positions and opens the slot, and Close
 * hides it. RefreshRunning keeps the face's tint and the return icon in step with the ship's
 * running state.
 */
using DG.Tweening;
using framework;
using framework.gui;
using framework.utils;
using game.ani;
using game.events;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui
{
    public class ShipFactoryBox
    {
        /// <summary>
        /// Scale for slots placed with a positive z in Show.
        /// </summary>
        public static Vector3 minSacle = new Vector3(0.8f, 0.8f, 1f);

        public Transform transform;

        public ShipBoxFace face;

        public int boxId;

        public ShipDetail ship;

        public bool isOpen;

        public Image img;

        private Transform returnIcon;

        public GameObject hit;
        public RectTransform rect;
        private Transform comboAlertAni;

        public Vector3 GetFacePos()
        {
            return face.gameObject.transform.position;
        }

        public ShipFactoryBox(int id, Transform transform, GameEventDispather dispatcher)
        {
            boxId = id;
            this.transform = transform;
            this.img = transform.Find("bg").gameObject.GetComponent<Image>();
            this.hit = transform.Find("hit").gameObject;
            returnIcon = transform.Find("icon");
            comboAlertAni = transform.Find("ani");
            comboAlertAni.gameObject.SetActive(false);
            returnIcon.gameObject.SetActive(false);
            face = new ShipBoxFace(dispatcher, transform.Find("face"), transform.GetChild<Image>("lv"));
            rect = transform.GetComponent<RectTransform>();
        }

        public void Show(Vector3 pos)
        {
            this.isOpen = true;
            this.RefreshActive();
            rect.anchoredPosition = pos;
            // The z of the position works as a flag, not a depth: any z above 0 shrinks the box to
            // 0.8. For example (120, -40, 1) shows small and (120, -40, 0) shows at full size.
            if (pos.z>0)
            {
                rect.localScale = minSacle;
            }
            else
            {
                rect.localScale = Vector3.one;
            }
        }

        public void Close()
        {
            this.isOpen = false;
            this.RefreshActive();
        }


        private void RefreshActive()
        {
            transform.gameObject.SetActive(isOpen);
        }

        public void ShowShip(ShipDetail ship, bool refreshFace = true)
        {
            this.ship = ship;
            face.Show(ship, refreshFace);

            // Running tint and return icon are refreshed only together with the face;
            // RefreshRunning reads ship.isRun, so it expects a non-null ship when refreshFace is
            // true.
            if (refreshFace)
            {
                this.RefreshRunning();
            }
        }

        public void ShowGift(ShipDetail ship)
        {
            this.ship = ship;
            // The face stays hidden while GiftAni plays; GiftShow runs when it finishes, reveals
            // the face and calls ShowShip with the stored ship.
            this.face.gameObject.SetActive(false);
            GiftAni.Show(this.transform, GiftShow);
        }

        void GiftShow()
        {
            face.gameObject.SetActive(true);
            ShowShip(this.ship);
        }

        public void Clear()
        {
            ship = null;
            face.Show(null);
        }

        public void SetAlpha()
        {
            face.SetAlpha();
        }

        public void SetNormal()
        {
            face.SetNormal();
        }

        public void SetRayCast(bool bl)
        {
            this.face.img.raycastTarget = bl;
        }

        public void RefreshRunning()
        {
            face.RefreshRunning();
            returnIcon.gameObject.SetActive(ship.isRun);
        }

        /// <summary>
        /// An empty slot reads as not running.
        /// </summary>
        public bool isRun()
        {
            if (this.ship != null)
            {
                return this.ship.isRun;
            }

            return false;
        }

        public void ShowComboAlert(bool alert)
        {
            comboAlertAni.gameObject.SetActive(alert);
        }
    }
}
