/*
 * Keeps one dock object per possible seat and decides what dropping a dragged ship does. The
 * constructor builds and closes all seatsMax docks, opens those the player's seats allow, places
 * the saved ships and subscribes to the drag dispatcher. For each drag, BeginDrag, OnDrag and
 * EndDrag then share dragBox, the dock the drag started from. EndDrag tries, in order, no hit, the
 * recycle button, a road and then a dock, which may be empty, a merge or a swap.
 */
using System.Collections.Generic;
using game.events;
using game.model;
using game.ui;
using managers;
using managers.protobufvo;
using UnityEngine;
using Event = com.jallevia.events.Event;

namespace game
{
    /// <summary>
    /// 港口: the docks, and where a ship dragged from one of them ends up.
    /// </summary>
    public class ShipFactoryPanel
    {
        public Transform transform;
        /// <summary>
        /// The index is the dock id, so GetBox indexes directly and an id outside 0 to seatsMax-1
        /// throws.
        /// </summary>
        List<ShipFactoryBox> boxList = new List<ShipFactoryBox>();
        GameEventDispather dispatcher;
        FlyFaceManager flyFace;
        ShipRoadPanel roadPanel;
        RecycleBtn recycle;
        /// <summary>
        /// Set by BeginDrag and cleared by EndDrag; null means no drag from a dock is under way.
        /// </summary>
        ShipFactoryBox dragBox;

        public ShipFactoryPanel(Transform transform, GameEventDispather dispatcher, FlyFaceManager flyFace, ShipRoadPanel roadPanel, RecycleBtn recycle)
        {
            this.transform = transform;
            this.dispatcher = dispatcher;
            this.flyFace = flyFace;
            this.roadPanel = roadPanel;
            this.recycle = recycle;
            for (int i = 0; i < Proxies.data.lv.seatsMax; i++)
            {
                boxList.Add(new ShipFactoryBox(i, transform.Find("box" + i), dispatcher));
                // All docks start closed so that OpenSeats counts only those the level allows as
                // new.
                boxList[i].Close();
            }
            OpenSeats();
            foreach (var ship in Proxies.player.vo.shipList)
            {
                GetBox(ship.boxid).ShowShip(ship);
            }
            dispatcher.AddEventListener(DragEvent.BEGIN_DRAG, BeginDrag);
            dispatcher.AddEventListener(DragEvent.ON_DRAG, OnDrag);
            dispatcher.AddEventListener(DragEvent.END_DRAG, EndDrag);
        }

        public ShipFactoryBox GetBox(int id)
        {
            return boxList[id];
        }

        /// <summary>
        /// Opens the docks that the level allows; returns the last newly opened one, or null.
        /// </summary>
        public ShipFactoryBox OpenSeats()
        {
            ShipFactoryBox open = null;
            // GetSeats must not exceed seatsMax, the number of docks built.
            for (int i = 0; i < Proxies.player.GetSeats(); i++)
            {
                if (boxList[i].isOpen) continue;
                // 4 docks a row, 250 apart
                boxList[i].Show(new Vector3(i % 4 * 250 - 375, -(i / 4) * 250, 0));
                open = boxList[i];
            }
            return open;
        }

        /// <summary>
        /// A ship dropped on this dock merges: the dock holds its tier, and a next tier exists.
        /// </summary>
        bool MergesWith(ShipFactoryBox box, ShipDetail ship)
        {
            return box.ship != null && box.ship.shipsn == ship.shipsn && Proxies.data.ship.CanMerge(ship.shipsn);
        }

        private void BeginDrag(Event e)
        {
            var evt = e as DragEvent;
            flyFace.ClearCurr();
            dragBox = GetBox(evt.dragShip.boxid);
            flyFace.BeginDragShip(evt, dragBox);
            // Faces let the ray through to the docks' hit areas and the road while dragging.
            foreach (var box in boxList)
            {
                box.SetRayCast(false);
                // The combo mark shows on every other dock that is not trading and would merge
                // with the dragged ship.
                box.ShowComboAlert(box != dragBox && !box.isRun() && MergesWith(box, evt.dragShip));
            }
            roadPanel.SetFillRayCast(false);
            recycle.ReadyEat();
        }

        private void OnDrag(Event e)
        {
            // Without a current face, for instance after ClearCurr, drag moves are ignored.
            if (flyFace.currFace != null) flyFace.DragShip(e as DragEvent);
        }

        private void EndDrag(Event e)
        {
            var evt = e as DragEvent;
            ShipDetail ship = evt.dragShip;
            foreach (var box in boxList)
            {
                // Rays, combo marks and the recycle state are restored before any early return,
                // whatever the drop does.
                box.SetRayCast(true);
                box.ShowComboAlert(false);
            }
            roadPanel.SetFillRayCast(true);
            recycle.EndEat();
            var from = dragBox;
            dragBox = null;
            // A drop with no start dock or no face moves nothing.
            if (from == null || flyFace.currFace == null) return;
            GameObject hitObj = evt.pointer.pointerCurrentRaycast.gameObject;
            if (hitObj == null)
            {
                flyFace.FeiToBox(from);
                return;
            }
            if (hitObj == recycle.gameObject)
            {
                Proxies.player.Recycle(ship);
                from.Clear();
                flyFace.ClearCurr();
                return;
            }
            Vector2 pos;
            // Converts the screen drop point into canvas space, where GetRoad measures it.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(dispatcher.root, evt.pointer.position, evt.pointer.pressEventCamera, out pos);
            int roadid = roadPanel.GetRoad(hitObj, pos);
            // A negative road id means the hit is not a road.
            if (roadid >= 0)
            {
                Proxies.player.RunShip(ship, roadid);
                // RunShip may leave the ship idle, so isRun is read afterwards, and an idle ship
                // flies back to its dock.
                if (ship.isRun) flyFace.ClearCurr();
                else flyFace.FeiToBox(from);
                return;
            }
            // Only an open dock whose hit area took the ray can receive the ship.
            var to = boxList.Find(box => box.isOpen && box.hit == hitObj);
            // A drop onto no dock, onto its own dock or onto a trading dock sends the face back.
            if (to == null || to == from || to.isRun())
            {
                flyFace.FeiToBox(from);
            }
            else if (to.ship == null)
            {
                Proxies.player.ToBox(ship, to);
                flyFace.FeiToBox(to);
            }
            else if (MergesWith(to, ship))
            {
                // In a merge, the result goes into the target dock, the start dock is emptied and
                // the dragged face is dropped.
                Proxies.player.Merge(ship, to.ship, to);
                from.Clear();
                flyFace.ClearCurr();
            }
            else
            {
                Proxies.player.ChangeSeat(from, to);
                // In a swap, the second flight starts at the target dock's face position and ends
                // in the start dock, carrying from.ship as read after ChangeSeat.
                flyFace.FeiToBox(to);
                flyFace.FeiToBox(from.ship, to.GetFacePos(), from);
            }
        }
    }
}
