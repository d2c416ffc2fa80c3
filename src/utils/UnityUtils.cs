using System;
using UnityEngine;

namespace utils
{
    public static class UnityUtils
    {
        /// <summary>
        /// The component T on the child at path, e.g. transform.GetChild&lt;Text&gt;("open/langTxt").
        /// </summary>
        public static T GetChild<T>(this Transform transform, string path)
        {
            return transform.Find(path).GetComponent<T>();
        }

        /// <summary>
        /// "#rrggbb" or "#rrggbbaa" to a Color.
        /// </summary>
        public static Color GetColor(string hex)
        {
            hex = hex.TrimStart('#');
            float[] c = new float[] { 1, 1, 1, 1 };
            for (int i = 0; i < 4 && i * 2 + 1 < hex.Length; i++)
            {
                c[i] = Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
            }
            return new Color(c[0], c[1], c[2], c[3]);
        }
    }
}
