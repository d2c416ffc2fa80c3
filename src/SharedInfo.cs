/*
 * Holds a status and message parsed from JSON by JsonUtility, and gives the current UTC time in
 * milliseconds since the Unix epoch.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

[Serializable]
public class SharedInfo
{
    public int status;
    public string message;

    public static SharedInfo CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<SharedInfo>(jsonString);
    }

    public static long GetTimeStamp()
    {
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
    }
}
