/*
 * Wraps a Java class through AndroidJavaClass. The class is created only when running on Android,
 * and the wrapper calls one of its static methods with the given id.
 */
using UnityEngine;

namespace managers
{
    public class PluginProxy
    {
        AndroidJavaClass androdPlugin;
        public PluginProxy()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                androdPlugin = new AndroidJavaClass("com.lorronex.tools.LinkApp");
            }
        }

        public void ShowGooglePlay(string id)
        {
            androdPlugin.CallStatic("showGooglePlay", id);
        }
    }

}
