/*
 * Init caches the ShipData, LvData and VarData components from named children of the scene object
 * Data, and the three fields stay null until Init runs.
 */
using param;
using UnityEngine;

namespace managers
{
    public class DataProxy
    {
        public ShipData ship;
        public LvData lv;
        public VarData varData;
        public void Init()
        {

            GameObject go = GameObject.Find("Data");

            ship = go.transform.Find("shipData").gameObject.GetComponent<ShipData>();
            lv = go.transform.Find("lvData").gameObject.GetComponent<LvData>();
            varData = go.transform.Find("varData").gameObject.GetComponent<VarData>();
        }
    }
}
