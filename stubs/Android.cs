// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass) and the small
// part of an Android host the game reaches through it: android.content.Intent objects, the
// current activity of com.unity3d.player.UnityPlayer, whose startActivity records the intent
// (Device.Record "intent ..."), and its package manager, whose getLaunchIntentForPackage answers
// only for the apps in Device.InstalledApps (GAME_APPS).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        const string IntentClass = "android.content.Intent";
        readonly string javaClass;
        readonly List<string> parts = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = className;
        }

        /// <summary>Intent.ACTION_SEND, EXTRA_TEXT, EXTRA_SUBJECT as Android names them; UnityPlayer.currentActivity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (javaClass == IntentClass && fieldName.StartsWith("ACTION_"))
                return (T)(object)("android.intent.action." + fieldName.Substring(7));
            if (javaClass == IntentClass && fieldName.StartsWith("EXTRA_"))
                return (T)(object)("android.intent.extra." + fieldName.Substring(6));
            if (fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new Exception("java.lang.NoSuchFieldError: " + fieldName + " in " + javaClass);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        object Invoke(string method, object[] args)
        {
            switch (method)
            {
                case "getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager");
                case "getLaunchIntentForPackage":
                    return Device.InstalledApps.Contains((string)args[0]) ? new AndroidJavaObject(IntentClass) : null;
                case "setAction":
                case "setType":
                case "setPackage":
                    parts.Add(method.Substring(3).ToLower() + "=" + args[0]);
                    return this;
                case "putExtra":
                    parts.Add(args[0] + "=\"" + args[1].ToString().Replace("\n", "\\n") + "\"");
                    return this;
                case "startActivity":
                    Device.Record("intent " + string.Join(" ", ((AndroidJavaObject)args[0]).parts));
                    return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + method + " in " + javaClass);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
