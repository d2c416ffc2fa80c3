/*
 * Turns pointer input on a factory slot's ship image into events on a shared dispatcher, through a
 * UIDragObject it adds to the image's object. Drag callbacks pass on only while the bound ship is
 * not running, and clicks only while it is. All of them reuse one DragEvent. Show binds a ship, or
 * null for an empty slot, and swaps the ship and level sprites.
 */
using System;
using System.Linq;
using DG.Tweening;
using framework;
using framework.gui;
using framework.utils;
using framwork.cc;
using game.events;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using utils;

namespace game.ui
{
public class ShipBoxFace
{
    public GameObject gameObject;
    public Image img;
    private Image dragImg;

    /// <summary>
    /// Half-transparent tint used while a ship is dragged or out on a run; static, so every face
    /// shares it.
    /// </summary>
    private static Color alphaColor = new Color(1f, 1f, 1f, 0.5f);
    private static Color normalColor = Color.white;

    private GameEventDispather dispatcher;
    /// <summary>
    /// One event object is reused for every dispatch: type, pointer and dragShip are overwritten
    /// before each send, so listeners see only the latest values.
    /// </summary>
    private DragEvent dragEvt;
    internal ShipDetail ship;
    public RectTransform rect;
    private Image lvImg;

    public ShipBoxFace(GameEventDispather dispatcher, Transform transform, Image lv)
    {
        gameObject = transform.gameObject;
        rect = gameObject.GetComponent<RectTransform>();
        UIDragObject drag = gameObject.AddComponent<UIDragObject>();
        img = gameObject.GetComponent<Image>();
        this.lvImg = lv;
        drag.beginDrag =  BeginDrag;
        drag.drag = OnDrag;
        drag.endDrag = OnEndDrag;
        drag.click = Click;

        this.dispatcher = dispatcher;
        dragEvt = new DragEvent("");

        // Starts empty: Show(null) hides both images and leaves ship null until a ship is
        // assigned.
        this.Show(null);
    }


    private void BeginDrag(PointerEventData eventData)
    {
        if (ship.isRun)
        {
            return;
        }

        this.SetAlpha();
        dragEvt.type = DragEvent.BEGIN_DRAG;
        dragEvt.pointer = eventData;
        dispatcher.DispatchEvent(dragEvt);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ship.isRun)
        {
            return;
        }

        dragEvt.type = DragEvent.ON_DRAG;
        dragEvt.pointer = eventData;

        dispatcher.DispatchEvent(dragEvt);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (ship.isRun)
        {
            return;
        }
        dragEvt.type = DragEvent.END_DRAG;
        dragEvt.pointer = eventData;

        dispatcher.DispatchEvent(dragEvt);
    }

    private void Click(PointerEventData eventData)
    {
        if (!ship.isRun)
        {
            return;
        }

        // At newbie step 4 a running ship cannot be recalled; the player gets an alert instead of
        // the CLICK_RETURN event.
        if (Proxies.player.vo.newbieStep == 4)
        {
            Proxies.player.Alert(C.c("等待船只完成一次贸易"));
            return;
        }
        dragEvt.type = DragEvent.CLICK_RETURN;
        dragEvt.pointer = eventData;

        dispatcher.DispatchEvent(dragEvt);
    }


    public void Show(ShipDetail ship, bool refreshFace = true)
    {
        this.ship = ship;
        // Kept in step with ship so drag listeners know which ship the event is about; with
        // refreshFace false only this binding changes and the sprites stay as they are.
        dragEvt.dragShip = ship;

        if (refreshFace)
        {
            if (ship == null)
            {
                this.img.gameObject.SetActive(false);
                this.lvImg.gameObject.SetActive(false);
            }
            else
            {
                this.img.gameObject.SetActive(true);
                // Each show uses the ship's sprite asset itself, so repeated shows make no copies.
                this.img.sprite = ship.data.res;

                // The level badge is picked by name from the "ship" sprite sheet, with shipsn
                // padded to two digits: shipsn 7 looks for shipNO_07, and if nothing matches
                // FirstOrDefault gives null.
                var tex = Resources.LoadAll<Sprite>("ship").FirstOrDefault(sprite => sprite.name == "shipNO_" + ship.shipsn.ToString("00"));
                lvImg.sprite =  tex;
                this.lvImg.gameObject.SetActive(true);
            }
        }
    }

    public void SetAlpha()
    {
        img.color = alphaColor;
    }

    public void SetNormal()
    {
        img.color = normalColor;
    }

    public void RefreshRunning()
    {
        if (ship.isRun)
        {
            SetAlpha();
        }
        else
        {
            SetNormal();
        }
    }
}

}
