/*
 * Holds compile-time constants naming the build's platform, version string, numeric version code
 * and channel.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Config
{
    public const string plat = "wifi";
    public const string version = "1.1.0";
    public const int versionCode = 116;
    public const string channel = "";
}
