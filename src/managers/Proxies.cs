/*
 * Holds one shared static instance of each manager and initializes them in a fixed order.
 * service.Init must run before player.Init, because PlayerProxy.Init loads the save through
 * service.Load. data.Init must come first as well, since a fresh save reads its starting money and
 * level from data.
 */
using com.xun.events;
using managers.events;
using managers.protobufvo;
using utils;


namespace managers
{
    public class Proxies
    {
        public static PlayerProxy player = new PlayerProxy();
        public static DataProxy data = new DataProxy();
        public static AniProxy ani = new AniProxy();
        public static RoadProxy road = new RoadProxy();
        public static SoundProxy sound = new SoundProxy();
        public static AdsProxy ads = new AdsProxy();
        public static ServiceProxy service = new ServiceProxy();
        public static PlatProxy plat = new PlatProxy();
        public static PointProxy point = new PointProxy();
        public static PluginProxy plugins = new PluginProxy();
        public static FcmProxy fcm = new FcmProxy();
        public static void Init(string key, string tips)
        {
            service.Init(key, tips);
            plat.Init();
            road.Init();
            data.Init();
            player.Init();
            sound.Init();
            ads.Init();
            point.Init();
            fcm.Init(key, tips);
        }
    }
}
