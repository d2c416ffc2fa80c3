/*
 * Builds ship route waypoints from a zlib-compressed protobuf resource, splitting its positions
 * into one list per road at the indices listed in points. Each road's own start position goes to
 * startPointDict, and its list ends on the next road's start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using managers.protobufvo;
using ComponentAce.Compression.Libs.zlib;
using framework.utils;

namespace managers
{
    public class RoadProxy
    {
        public List<Vector3>[] wpsDict;
        public Vector3[] startPointDict;
        /// <summary>
        /// With these indices, road 0 holds positions 1 to 5, road 1 holds 6 to 8, road 2 holds 9
        /// to 13, and so on. The last road runs to the end of the data.
        /// </summary>
        public int[] points = new int[] { 0, 5, 8, 13, 17, 19 };
        public void Init()
        {
            int len = points.Length;
            wpsDict = new List<Vector3>[len];
            startPointDict = new Vector3[len];

            byte[] bytes;
            TextAsset roadJson = Resources.Load<TextAsset>("tweenPath");
            bytes = roadJson.bytes;
            bytes = Zlib.deCompressBytes(bytes);
            ShipPathData data;
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                data = ProtoBuf.Serializer.Deserialize<ShipPathData>(ms);
            }
            List<Vector3> temp = null;
            int j = 0;
            for (int i = 0; i < data.tweenPath.Length; i++)
            {
                ShipPathDataPos item = data.tweenPath[i];
                Vector3 pos = new Vector3(item.x, item.y);
                // Index 0 must be in points so that temp exists before any plain position is
                // added.
                if (points.Contains(i))
                {
                    if (temp != null)
                    {
                        // Ends the previous road on this road's start point, so consecutive roads
                        // join up.
                        temp.Add(pos);
                    }
                    temp = new List<Vector3>();
                    wpsDict[j] = temp;
                    startPointDict[j] = pos;
                    j++;
                }
                else
                {
                    temp.Add(pos);
                }
            }
            // Closes the last road back at road 0's start, so the roads form one loop.
            temp.Add(startPointDict[0]);
        }

        /// <summary>
        /// Picks a random road, then a random waypoint on it.
        /// </summary>
        public Vector3 GetRandomRoadPos()
        {
            int randomIndex = XMath.GetRandom(0, points.Length);
            var points0 = wpsDict[randomIndex];
            var randomRet = XMath.GetRandom(0, points0.Count);
            return points0[randomRet];
        }
    }
}
