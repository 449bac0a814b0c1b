// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/AndroidJavaObject as a tiny model of the
// phone: the current activity, its package manager, and the apps the GAME_INSTALLED_APPS setting lists.
// Written from what the scripts in src/ call; not Unity's source.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        static T Make<T>(string className) => (T)(object)new AndroidJavaObject(className);

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return Make<T>("android.app.Activity");
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        /// <summary>getPackageInfo(name, flags) throws as Android does unless the app is installed.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.app.Activity" && methodName == "getPackageManager") return Make<T>("android.content.pm.PackageManager");
            if (className == "android.content.pm.PackageManager" && methodName == "getPackageInfo")
            {
                var installed = (Environment.GetEnvironmentVariable("GAME_INSTALLED_APPS") ?? "").Split(',', StringSplitOptions.TrimEntries);
                if (Array.IndexOf(installed, args[0] as string) >= 0) return Make<T>("android.content.pm.PackageInfo");
                throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
