/*
 * Moves the ship image that follows a drag or flies into a factory box. A drag starts with
 * BeginDragShip, which takes a face for the dragged ship from ShipTopFacePool, and continues with
 * DragShip, which moves it to the pointer. It ends with FeiToBox handing the face to a box, or
 * with ClearCurr discarding it. currFace holds the face between these calls and is null after
 * either end, so DragShip needs a BeginDragShip first. The second FeiToBox overload skips the drag
 * and launches a new face from a given position.
 */
using framework.gui;
using framework.utils;
using game.ani;
using game.events;
using game.ui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


namespace game.model
{
    /// <summary>
    /// 飞的ship管理
    /// </summary>
    public class FlyFaceManager
    {

        /// <summary>
        /// 飞的冲突的图片
        /// </summary>
        ShipTopFacePool facePool;
        RectTransform root;
        GameEventDispather dispatcher;
        public ShipTopFace currFace;

        List<ShipTopFace> currList = new List<ShipTopFace>();

        public FlyFaceManager(RectTransform root,GameEventDispather dispatcher,Transform parent)
        {
            this.root = root;
            this.dispatcher = dispatcher;
            facePool = new ShipTopFacePool(parent);
        }

        /// <summary>
        /// 开始拖到某船
        /// </summary>
        public void BeginDragShip(DragEvent e,ShipFactoryBox box)
        {
            currFace = facePool.Pop(e.dragShip);
            // The face copies the source box's scale so it matches the ship shown there.
            currFace.gameObject.transform.localScale = box.transform.localScale;
            // A face reused from the pool is listed once.
            if (!currList.Contains(currFace)) currList.Add(currFace);
            currFace.gameObject.transform.position = GetDragFacePos(e.pointer);
        }

        /// <summary>
        /// 拖到某船
        /// </summary>
        public void DragShip(DragEvent e)
        {
            currFace.gameObject.transform.position = GetDragFacePos(e.pointer);
        }

        /// <summary>
        /// 获取拖拽到时候的位置
        /// </summary>
        private Vector3 GetDragFacePos(PointerEventData pointer)
        {
            Vector3 pos;
            // Converts the pointer's screen position into a world point on the dispatcher's root
            // rectangle; when that fails, the face is placed at Vector3.one.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dispatcher.root, pointer.position
                                      , pointer.pressEventCamera, out pos))
            {
                return pos;
            }
            else
            {
                return Vector3.one;
            }
        }

        /// <summary>
        /// 飞到指定船上
        /// </summary>
        public void FeiToBox(ShipFactoryBox box,bool scaleAni=false)
        {
            currFace.gameObject.transform.localScale = box.transform.localScale;
            currFace.FeiToBox(box,scaleAni);
            // The face now belongs to its flight, so it is dropped here and a later ClearCurr
            // leaves it alone.
            currFace = null;
        }

        /// <summary>
        /// 飞到指定船上
        /// </summary>
        public void FeiToBox(managers.protobufvo.ShipDetail ship, Vector3 startPos, ShipFactoryBox box,bool scaleAni=false)
        {
            currFace = facePool.Pop(ship);
            currFace.gameObject.transform.localScale = box.transform.localScale;
            currFace.gameObject.transform.position = startPos;
            currFace.FeiToBox(box,scaleAni);
            currFace = null;
        }

        public void ClearCurr()
        {
            if(currFace!=null)
            {
                currFace.Clear();
                currFace = null;
            }
        }
    }
}
