/*
 * Pooled ship sprite that flies onto a factory slot. WakeUp shows it with a ship's sprite, and
 * FeiToBox tweens it to the box face over 0.7 seconds while the box is dimmed. FeiBoxDone then
 * restores the box and hides the sprite.
 */
using framework;
using managers;
using managers.events;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using game.model;
using utils;

namespace game.ui
{
public class ShipTopFace
{
    public bool inPool;

    public ShipTopFacePool pool;

    public GameObject gameObject;
    public ShipDetail ship;

    private Image img;
    private ShipFactoryBox endBox;
    private Tweener ani;
    private DOTweenAnimation scaleAni;

    public ShipTopFace(GameObject gameObject)
    {
        this.gameObject = gameObject;
        GameObject face = gameObject.transform.Find("face").gameObject;
        img = face.GetComponent<Image>();
        scaleAni = face.GetComponent<DOTweenAnimation>();
    }

    public void Sleep()
    {
    }

    public void WakeUp(ShipDetail ship)
    {
        gameObject.SetActive(true);
        this.ship = ship;
        this.img.sprite = ship.data.res;

        // Kills a leftover tween so a reused object is not still moving from its last flight.
        if (ani != null)
        {
            ani.Kill();
        }
    }

    public void FeiToBox(ShipFactoryBox box, bool bl)
    {
        endBox = box;
        ani = gameObject.transform.DOMove( box.GetFacePos(), 0.7f);
        ani.onComplete = FeiBoxDone;
        ani.SetEase(Ease.OutExpo);
        box.SetAlpha();
        // Goes back to the pool at launch, not when the flight ends.
        pool.Push(this);

        if (bl)
        {
            // bl replays the face's scale animation from its start.
            scaleAni.DORestart();
        }
    }

    void FeiBoxDone()
    {
        endBox.SetNormal();
        endBox = null;
        ship = null;
        gameObject.SetActive(false);
        ani = null;
    }

    public void Clear()
    {
        pool.Push(this);
        endBox = null;
        ship = null;
        gameObject.SetActive(false);
        ani = null;
    }


}
}
