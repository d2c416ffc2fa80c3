/*
 * Grants a reward as soon as one is asked for. ShowRewardAd stores the award type and runs
 * Rewared, which records a tracking point through Proxies.point, dispatches the reward event and
 * then CLOSE_BLOCKER. BeginAds defers Prepare to a later call through Core.CallLater.
 */
using com.xun.events;
using framework;
using managers.events;

namespace managers
{
    public class AdsProxy : EventDispatcher
    {
        /// <summary>
        /// 广告是否已经准备好.
        /// </summary>
        private bool readyShow;

        private bool isLoading;


        bool IsEditor()
        {
            return true;
        }
        public void Init()
        {



        }

        void ClickBanner()
        {
            Proxies.point.Record(false, 5);
        }

        private AwardType awardType;

        public void BeginAds()
        {
            Core.CallLater(Prepare);
        }

        void Prepare()
        {


        }

        /// <summary>
        /// 显示激励广告
        /// </summary>

        public void ShowRewardAd(AwardType awardType)
        {
            // Kept in a field because Rewared reads the award type from instance state, not from a
            // parameter.
            this.awardType = awardType;
            Rewared();
        }

        public void CloseShow()
        {

            readyShow = false;
        }

        public bool IsValid()
        {
            return true;
        }
        void Rewared()
        {

            // Award types not listed keep point id 0; for example, SPEED records 2 and OFFLINE
            // records 8.
            int pointid = 0;
            switch (awardType)
            {
                case AwardType.OFFLINE:
                    pointid = 8;
                    break;
                case AwardType.SPEED:
                    pointid = 2;
                    break;
                case AwardType.UPSHIP:
                    pointid = 4;
                    break;

            }
            Proxies.point.Record(false, pointid);

            AdsEvent e = new AdsEvent("得到奖励");
            e.awardType = awardType;
            DispatchEvent(e);
            // Sent after the reward event; Error also sends it, so the blocker is closed on both
            // paths.
            DispatchEvent("CLOSE_BLOCKER");
        }

        void Error()
        {

            isLoading = false;
            readyShow = false;
            DispatchEvent("CLOSE_BLOCKER");
        }
    }
}
