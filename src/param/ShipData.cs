/*
 * Holds a ship table edited on a component and answers lookups by id or by purchase id. Each
 * lookup scans the list in order and returns the first match, or null. Merging assumes ids are
 * consecutive: the next ship is id plus one, and a ship can merge only when that id exists in the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using utils;

namespace param
{
    [System.Serializable]
    public class Ship
    {
        public int id;
        [FormerlySerializedAs("picker")]
        public Sprite res;
        public int buyId;
        public Value buyPrice;
    }
    [System.Serializable]
    public class ShipData : MonoBehaviour
    {
        public List<Ship> shipList; // 船只信息

        public Ship GetLowestShip()
        {
            // Relies on the list being ordered with the lowest ship first; an empty list throws on
            // this index.
            return shipList[0];
        }

        public Ship GetShip(int shipsn)
        {
            foreach (Ship item in shipList)
            {
                if (item.id == shipsn)
                {
                    return item;
                }
            }
            return null;
        }
        public Ship GetShipByBuyId(int shipsn)
        {
            foreach (Ship item in shipList)
            {
                if (item.buyId == shipsn)
                {
                    return item;
                }
            }
            return null;
        }

        public bool CanMerge(int shipsn)
        {
            return GetShip(NextShip(shipsn)) != null;
        }

        public int NextShip(int shipsn)
        {
            return shipsn + 1;
        }

    }
}
