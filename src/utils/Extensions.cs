/*
 * Small extension methods on Vector2 and string that each return a new value and leave the
 * receiver as it was; colored text comes from Style.SetColor.
 */
using framework.utils;
using UnityEngine;

namespace utils
{
    public static class Extensions
    {
        public static Vector2 Offset(this Vector2 v, float x, float y)
        {
            return new Vector2(v.x + x, v.y + y);
        }

        public static Vector2 Clone(this Vector2 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static string SetColor(this string str, string color)
        {
            return Style.SetColor(str, color);
        }
    }
}
