/*
 * Keeps an Android-only correction between the device clock and elapsed uptime by storing a
 * TimerVo with timestamp, uptime and offset in a protobuf file. StartR loads or creates that
 * record on wake and on resume and computes timeOffset; End saves fresh readings on pause and
 * quit. Now subtracts timeOffset from DateTime.Now, and off Android these steps return early.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf;
using framework.utils;
/// <summary>
/// Protobuf record with three tagged long fields; the extension object keeps any fields the
/// contract does not define.
/// </summary>
[ProtoContract(Name = @"TimerVo")]
[System.Serializable]
public class TimerVo : global::ProtoBuf.IExtensible
{

    [global::ProtoBuf.ProtoMember(1, Name = @"timestamp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public long timestamp;
    [global::ProtoBuf.ProtoMember(2, Name = @"uptime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public long uptime;
    [global::ProtoBuf.ProtoMember(3, Name = @"offset", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public long offset;
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

public class Timer : MonoBehaviour
{
    private string data = "data10";
    private TimerVo vo;
    private string dataPath;
    //系统时间与现在时间的差距,以秒为单位
    private long timeOffset;
    /// <summary>
    /// Adding the component runs Awake, so on Android the record is already loaded when Init
    /// returns.
    /// </summary>
    public static Timer Init()
    {
        GameObject tobj = new GameObject("Timer");
        Timer timer = tobj.AddComponent<Timer>();
        DontDestroyOnLoad(tobj);
        return timer;
    }
    private void Awake()
    {
        StartR();
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            End();
        }
        else
        {
            StartR();
        }
    }

    void OnApplicationQuit()
    {
        End();
    }
    private void StartR()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        dataPath = Path.Combine(Application.persistentDataPath, data);
        vo = XFile.GetProtobufFile<TimerVo>(dataPath);
        if (vo == null)
        {
            vo = new TimerVo();
            vo.timestamp = GetTimestamp();
            vo.uptime = GetUptime();
            XFile.SaveProtobufFile<TimerVo>(dataPath, vo);
        }
        // CalculateOffset reads these statics, so they must be set before timeOffset is computed
        // and before End runs.
        lastOffset = vo.offset;
        lastTimestamp = vo.timestamp;
        lastUptime = vo.uptime;
        timeOffset = GetTimestampOffset();
    }
    private void End()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        vo.timestamp = GetTimestamp();
        vo.uptime = GetUptime();
        vo.offset = GetTimestampOffset();
        XFile.SaveProtobufFile<TimerVo>(dataPath, vo);
    }
    //返回真实时间
    public DateTime Now()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return DateTime.Now.AddSeconds(-1f * timeOffset);
        }
        return DateTime.Now;
    }
    //计算现在时间与现实时间的差值
    private long GetTimestampOffset()
    {
        return CalculateOffset(lastTimestamp, GetTimestamp(), lastUptime, GetUptime(), lastOffset);
    }
    private bool usingDeviceTime;
    private static long lastOffset = 0;
    private static long lastTimestamp = 0;
    private static long lastUptime = 0;
    private long CalculateOffset(long ts1, long ts2, long up1, long up2, long off1)
    {
        // Example: ts1 1000, off1 0, up1 50, ts2 1600 and up2 150 give timeSlept 100 and an offset
        // of 1600 - 1100 = 500.
        long timeSlept = up2 - up1;
        long offsetAtT = ts1 - off1;
        if (timeSlept > 0)
        {
            long newOffset = ts2 - (offsetAtT + timeSlept);
            usingDeviceTime = false;
            return newOffset;
        }
        else
        {
            // If uptime did not increase, the elapsed time can't be measured, so the previously
            // stored offset is kept.
            usingDeviceTime = true;
            return lastOffset;
        }
    }
    private long GetUptime()
    {
        return AndrodPlugin.CallStatic<long>("getUptime");
    }
    private long GetTimestamp()
    {
        return AndrodPlugin.CallStatic<long>("getTimestamp");
    }
    private AndroidJavaClass androdPlugin;
    private AndroidJavaClass AndrodPlugin
    {
        get
        {
            // Created on first use and then reused for every later call.
            if (null == androdPlugin)
            {
                androdPlugin = new AndroidJavaClass("com.lorronex.tools.TimeUtils");
            }
            return androdPlugin;
        }
    }
}
