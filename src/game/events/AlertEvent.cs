using com.jallevia.events;

namespace game.events
{
    /// <summary>
    /// 专门的事件
    /// </summary>
    public class AlertEvent : Event
    {
        /// <summary>
        /// 显示提示
        /// </summary>
        public const string SHOW_ALERT = "SHOW_ALERT";

        /// <summary>
        ///  要显示的内容
        /// </summary>
        public string notice;


        public AlertEvent(string type) : base(type)
        {
        }
    }
}
