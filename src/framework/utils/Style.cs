/*
 * Provides color constants and helpers that wrap text in Unity rich-text tags, plus helpers that
 * swap an Image's material to a gray or blue shader and toggle it. Quality levels map to colors
 * through GetQualityColor, which SetQualityBlue also feeds into the blue shader's channel scales.
 */
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace framework.utils
{
    public class Style
    {
        /// <summary>
        /// Unlike the constants below, GM is a static field and can be reassigned at runtime.
        /// </summary>
        public static string GM = "#FF155D";

        public const string rolename = "#04d1ff";
        public const string server = "#ffdb66";

        public const string extraNum = "#00FF00";
        public const string extra = "#00FF00";
        public const string less = "#FF0000";
        public const string normal = "#ffffff";
        public const string prominent = "#DFAC59";

        public const string money = "#DDDDDDFF";
        public const string tongbao = "#FFEB64FF";
        public const string honor = "#82E600FF";
        public const string Private = "#FF00FFFF";
        public const string strength = "#FFFF00";

        /// <summary>
        /// For example, SetColor("x", Style.less) returns "&lt;color=#FF0000&gt;x&lt;/color&gt;",
        /// and the text only shows colored where rich text is enabled.
        /// </summary>
        public static string SetColor(string str,string color)
        {
            return "<color="+color+">" + str + "</color>";
        }

        public static string SetSize(string str, string size)
        {
            return "<size=" + size + ">" + str + "</size>";
        }

        public static string SetBord(string str)
        {
            return "<b>" + str + "</b>";
        }

        /// <summary>
        /// A new material is made from the shader loaded through Resources whenever the current
        /// material's name differs from the checked name or useNew is set. The _UseGray flag is
        /// then set to 1 for gray and 0 otherwise.
        /// </summary>
        public static void SetGray(Image image,bool gray, bool useNew=false)
        {
            if (image.material.name != "UI/gray" | useNew)
            {
                image.material = new Material(Resources.Load<Shader>("UI/shader/gray"));
            }
            image.material.SetInt("_UseGray", gray ? 1 : 0);
        }

        public static void SetBlue(Image image, bool blue)
        {
            if (image.material.name != "UI/blue")
            {
                image.material = new Material(Resources.Load<Shader>("UI/shader/blue"));
            }
            image.material.SetInt("_UseGray", blue ? 1 : 0);
            
        }

        public static void SetQualityBlue(Image image, int q, bool blue)
        {
            if (image.material.name != "UI/blue")
            {
                image.material = new Material(Resources.Load<Shader>("UI/shader/blue"));
            }
            // The quality color is converted once, and its red, green and blue parts are passed to
            // the shader as scale factors.
            var color = global::utils.UnityUtils.GetColor(GetQualityColor(q));

            image.material.SetInt("_UseGray", blue ? 1 : 0);

            image.material.SetFloat("_RScale", color.r);
            image.material.SetFloat("_GScale", color.g);
            image.material.SetFloat("_BScale",color.b);
        }

        /// <summary>
        /// Levels 1 to 7 each have a color, with 6 reusing the strength constant. Any other number,
        /// including 0 or a negative, falls back to the level 1 color.
        /// </summary>
        public static string GetQualityColor(int quality)
        {
            switch (quality)
            {
                case 1:
                    return "#D9D9D9";
                case 2:
                    return "#00FF00";
                case 3:
                    return "#00CCFF";
                case 4:
                    return "#FF00FF";
                case 5:
                    return "#FF6633";
                case 6:
                    return strength;
                case 7:
                    return "#FF3366";
            }
            return "#D9D9D9";
        }
    }
}
