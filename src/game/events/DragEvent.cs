using com.jallevia.events;
using UnityEngine.EventSystems;

namespace game.events
{
    /// <summary>
    /// 拖拽事件
    /// </summary>
    public class DragEvent : Event
    {
        /// <summary>
        /// 拖拽开始
        /// </summary>
        public const string BEGIN_DRAG = "BEGIN_DRAG";

        /// <summary>
        /// 拖拽中
        /// </summary>
        public const string ON_DRAG = "ON_DRAG";

        /// <summary>
        /// 拖拽完成
        /// </summary>
        public const string END_DRAG = "END_DRAG";

        /// <summary>
        /// 单击返回
        /// </summary>
        public const string CLICK_RETURN = "CLICK_RETURN";

        /// <summary>
        /// 指针
        /// </summary>
        public PointerEventData pointer;

        /// <summary>
        /// The ship being dragged; FlyFaceManager uses it to pick the pooled image.
        /// </summary>
        public managers.protobufvo.ShipDetail dragShip;

        public DragEvent(string type) : base(type)
        {
        }
    }
}
