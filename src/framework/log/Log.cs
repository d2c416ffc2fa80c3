/*
 * Logs a message to the Unity console with the current local time appended as (HH:mm:ss fff),
 * milliseconds included.
 */
using System;
using UnityEngine;

namespace framework.log
{
    public class Log
    {
        public static void C(string v)
        {
            var dateTime = DateTime.Now;
            Debug.Log(v + " " + dateTime.ToString("(HH:mm:ss fff)"));
        }
    }
}
