/*
 * Tracks ships out on routes. It reads the city markers under one parent and picks a route either
 * from a tap on the road button or at random. RunningShip objects come from a pool built over the
 * first three cities. Run adds a pooled ship to the list and ClearShip removes and clears it.
 * Speed and raycast changes are passed to every listed ship.
 */
using System.Collections.Generic;
using framework;
using framework.utils;
using game;
using game.model;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using game.events;
using DG.Tweening;
using utils;


namespace game.ui
{
public class ShipRoadPanel
{
    private RunningShipPool pool;

    private GameObject roadBtn;
    private List<RectTransform> cityList;

    List<RunningShip> shipList;

    public Transform parent;

    public ShipRoadPanel(Transform city, Transform road,  Transform parent, Transform unloadParent, GameEventDispather dispatcher)
    {
        this.parent = parent;
        shipList = new List<RunningShip>();

        int num = city.childCount;
        cityList = new List<RectTransform>(num);
        for (int i = 0; i < num; i++)
        {
            RectTransform child = city.GetChild(i).GetComponent<RectTransform>();
            cityList.Add(child);
        }

        // Expects at least three cities in the order left, top, bottom; the packed vector holds
        // the left city's x, the top city's y and, in z, the bottom city's y.
        var leftCity = cityList[0];
        var topCity = cityList[1];
        var bottonCity = cityList[2];

        var centerLine = new Vector3(leftCity.position.x, topCity.position.y, bottonCity.position.y);

        this.roadBtn = road.gameObject;
        pool = new RunningShipPool(parent, unloadParent, centerLine,dispatcher);
    }

    public int GetRoad(GameObject hitObj, Vector2 hitPos)
    {
        if (hitObj.gameObject != this.roadBtn)
        {
            return -1;
        }

        // The nearest city by anchored distance wins: a hit at (0, 90) with cities at (-200, 0),
        // (0, 100) and (0, -100) gives distances of about 219, 10 and 190, so route 1. A tie keeps
        // the lower index.
        float minDis = float.MaxValue;
        int id = 0;
        for (int i = 0; i < cityList.Count; i++)
        {
            RectTransform city = cityList[i];

            float dis = Vector2.Distance(hitPos, city.anchoredPosition);
            if (dis < minDis)
            {
                minDis = dis;
                id = i;
            }
        }

        return id;
    }

    public int GetRandomRoad()
    {
        return XMath.GetRandom(0, cityList.Count);
    }

    public void Run(ShipDetail ship, int roadid,bool fast)
    {
        RunningShip rship = pool.Pop(ship, roadid);
        rship.useFast = fast;
        shipList.Add(rship);
    }

    public Vector3 ClearShip(ShipDetail ship)
    {
        // Matches by reference; returns the cleared ship's world position, or Vector3.zero when
        // the ship is not on a route.
        for (int i = 0; i < shipList.Count; i++)
        {
            RunningShip rship = shipList[i];
            if (rship.ship == ship)
            {
                shipList.RemoveAt(i);
                rship.Clear();
                return rship.gameObject.transform.position;
            }
        }
        return Vector3.zero;
    }

    public void RefreshSpd()
    {
        foreach (var ship in shipList)
        {
            ship.RefreshSpd();
        }
    }

    public void SetFillRayCast(bool b)
    {
        foreach (var ship in shipList)
        {
            ship.SetFillRayCast(b);
        }
    }
}
}
