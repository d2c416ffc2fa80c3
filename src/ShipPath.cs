/*
 * On start, reads the waypoints of the shipPath prefab's DOTweenPath, converts each one to a point
 * on the Canvas, and saves their x and y values as a protobuf ShipPathData file.
 */
using System.IO;
using DG.Tweening;
using framework.gui;
using framework.utils;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.UI;

public class ShipPath : MonoBehaviour
{
    private Tween tween;
    void Start()
    {
        GameObject mg = Resources.Load<GameObject>("Prefab/shipPath");
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        var l = mg.GetComponent<DOTweenPath>().wps;
        ShipPathData pathData = new ShipPathData();
        // The array is sized to the waypoint count, so each saved point keeps its waypoint's
        // index.
        pathData.tweenPath = new ShipPathDataPos[l.Count];

        for (int i = 0, l1 = l.Count; i < l1; i++)
        {
            var a = l[i];
            var p = ScreenSize.WorldToUIPoint2(canvas, a);
            pathData.tweenPath[i] = new ShipPathDataPos();

            pathData.tweenPath[i].x = p.x;
            pathData.tweenPath[i].y = p.y;
            
        }
        // In the editor, Application.dataPath is the Assets folder, so the file is written under
        // Resources.
        XFile.SaveProtobufFile<ShipPathData>(Path.Combine( Application.dataPath, "Resources/tweenPath.bytes"), pathData);
        UnityEngine.Debug.Log("已保存路径");
    }

    void OnStep(int index)
    {
    }
    void Update()
    {

    }
}
