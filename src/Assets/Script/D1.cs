/*
 * Evaluates one point on a Catmull-Rom spline through four hard-coded waypoints and logs it twice.
 * Awake builds the waypoints and two end control points, then passes the same input to GetPoint,
 * which also logs each polynomial term, and to GetPoint1, which computes the same formula in one
 * expression.
 */
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script
{
    public class D1 : MonoBehaviour
    {
        public void Awake()
        {
            Vector3[] wps = new Vector3[4];
            wps[0] = new Vector3(428f, 365f, 0f);
            wps[1] = new Vector3(459f, 103f, 0f);
            wps[2] = new Vector3(460f, -65f, 0f);
            wps[3] = new Vector3(414f, -281f, 0f);

            // The first control point's a is read as the point before wps[0] when segment 0 is
            // evaluated, and the second's as the point after the last waypoint when the last
            // segment is.
            ControlPoint[] controlPoints = new ControlPoint[2]{
                new ControlPoint(new Vector3(459f, 103f, 0f), Vector3.zero),
                new ControlPoint(new Vector3(368f, -497f, 0f), Vector3.zero)
            };
            // With perc 0.5 and four waypoints, k is 3 and c is 1, so pieceLength is 0.5: the
            // point lies halfway along the curve between wps[1] and wps[2], and neither control
            // point is read.
            Vector3 p = GetPoint(0.5f, wps, null, controlPoints);

            Debug.Log("p0" + p);
            p = GetPoint1(0.5f, wps, null, controlPoints);
            Debug.Log("p1" + p);
        }

        private Vector3 GetPoint(float perc, Vector3[] wps, Path p, ControlPoint[] controlPoints)
        {
            int k = wps.Length - 1;
            // c is floor(perc*k) capped at k-1, so perc 1 picks the last segment with pieceLength
            // 1 instead of reading past the end; perc above 1 extrapolates that segment, and perc
            // below 0 makes c negative so the array reads throw.
            int startControlPointIndex = (int)System.Math.Floor(perc * k);
            int c = k - 1;
            if (c > startControlPointIndex)
            {
                c = startControlPointIndex;
            }
            float pieceLength = perc * k - c;
            Vector3 firstCP = (c == 0) ? controlPoints[0].a : wps[c - 1];
            Vector3 startCP = wps[c];
            Vector3 endCP = wps[c + 1];
            Vector3 nextCP = ((c + 2) > wps.Length - 1) ? controlPoints[1].a : wps[c + 2];

            Debug.Log(nextCP);
            // The result is 0.5 * (duan0*t³ + duan1*t² + duan2*t + duan3) with t = pieceLength,
            // which gives startCP at t 0 and endCP at t 1.
            Vector3 duan0 = (-1.0f) * firstCP + 3.0f * startCP - 3.0f * endCP + nextCP;
            Debug.Log("duan0" + duan0);
            Debug.Log(duan0 * (pieceLength * pieceLength * pieceLength));
            Vector3 duan1 = 2.0f * firstCP - 5.0f * startCP + 4 * endCP - nextCP;
            Debug.Log("duan1" + duan1);
            Debug.Log(duan1*(pieceLength * pieceLength));
            Vector3 duan2 = (-1.0f) * firstCP + endCP;
            Debug.Log("duan2" + duan2);
            Debug.Log(duan2*(pieceLength));
            Vector3 duan3 = startCP * 2.0f;
            Debug.Log("duan3" + duan3);
            return 0.5f * (
            (duan0) * (pieceLength * pieceLength * pieceLength)
          + (duan1) * (pieceLength * pieceLength)
          + (duan2) * pieceLength
          + (duan3));
        }
        private Vector3 GetPoint1(float perc, Vector3[] wps, Path p, ControlPoint[] controlPoints)
        {
            int k = wps.Length - 1;
            int startControlPointIndex = (int)System.Math.Floor(perc * k);
            int c = k - 1;
            if (c > startControlPointIndex)
            {
                c = startControlPointIndex;
            }
            float pieceLength = perc * k - c;
            Vector3 firstCP = (c == 0) ? controlPoints[0].a : wps[c - 1];
            Vector3 startCP = wps[c];
            Vector3 endCP = wps[c + 1];
            Vector3 nextCP = ((c + 2) > wps.Length - 1) ? controlPoints[1].a : wps[c + 2];
            return 0.5f * (
                 (-1.0f * firstCP + 3.0f * startCP - 3.0f * endCP + nextCP) * (pieceLength * pieceLength * pieceLength)
               + (2.0f * firstCP - 5.0f * startCP + 4 * endCP - nextCP) * (pieceLength * pieceLength)
               + (-1.0f * firstCP + endCP) * (pieceLength)
               + (startCP * 2.0f));
        }
    }
}
