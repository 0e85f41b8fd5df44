// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass) and for the small
// part of an Android host the game reaches through it: android.content.Intent objects, the
// current activity from com.unity3d.player.UnityPlayer, whose startActivity records the intent in
// the device log (Device.Record "intent ..."), and its package manager, whose
// getLaunchIntentForPackage answers only for the apps in Device.InstalledApps (GAME_APPS).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    /// <summary>A Java object of the stand-in host: an Intent, the activity or its package manager.</summary>
    public class AndroidJavaObject
    {
        const string IntentClass = "android.content.Intent";
        const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        const string PackageManagerClass = "android.content.pm.PackageManager";

        static AndroidJavaObject currentActivity;

        readonly string javaClass;

        // An Intent's state.
        string action, type, package, targetClass;
        readonly List<string> categories = new List<string>();
        readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();
        int flags;

        /// <summary>new className(args): an Intent takes no argument or its action.</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = className;
            if (className == IntentClass)
            {
                if (args != null && args.Length > 0 && args[0] is string)
                {
                    action = (string)args[0];
                }
            }
            else if (className != ActivityClass && className != PackageManagerClass)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        /// <summary>The class itself, for its static fields and methods.</summary>
        internal AndroidJavaObject(string className, bool isClass)
        {
            javaClass = className;
        }

        /// <summary>A static field: the Intent's ACTION_/EXTRA_/CATEGORY_ names, UnityPlayer.currentActivity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            object value;
            if (javaClass == IntentClass && TryIntentConstant(fieldName, out value))
            {
                return Cast<T>(value, fieldName);
            }
            if (javaClass == UnityPlayerClass && fieldName == "currentActivity")
            {
                if (currentActivity == null)
                {
                    currentActivity = new AndroidJavaObject(ActivityClass);
                }
                return Cast<T>(currentActivity, fieldName);
            }
            throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + javaClass);
        }

        /// <summary>A static method: Intent.createChooser(intent, title) wraps the intent in a chooser.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (javaClass == IntentClass && methodName == "createChooser" && args != null && args.Length == 2)
            {
                AndroidJavaObject chooser = new AndroidJavaObject(IntentClass, "android.intent.action.CHOOSER");
                chooser.PutExtra("android.intent.extra.INTENT", args[0]);
                chooser.PutExtra("android.intent.extra.TITLE", args[1]);
                return Cast<T>(chooser, methodName);
            }
            throw NoMethod(methodName);
        }

        /// <summary>A method with a result (null for a Java null).</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return Cast<T>(Invoke(methodName, args ?? new object[0]), methodName);
        }

        /// <summary>A method whose result is not wanted.</summary>
        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args ?? new object[0]);
        }

        object Invoke(string method, object[] args)
        {
            switch (javaClass)
            {
                case IntentClass:
                    return InvokeOnIntent(method, args);

                case ActivityClass:
                    if (method == "getPackageManager" && args.Length == 0)
                    {
                        return new AndroidJavaObject(PackageManagerClass);
                    }
                    if (method == "startActivity" && args.Length >= 1 && args[0] is AndroidJavaObject
                        && ((AndroidJavaObject)args[0]).javaClass == IntentClass)
                    {
                        Device.Record("intent " + ((AndroidJavaObject)args[0]).Describe());
                        return null;
                    }
                    break;

                case PackageManagerClass:
                    if (method == "getLaunchIntentForPackage" && args.Length == 1)
                    {
                        string pkg = args[0] as string;
                        if (string.IsNullOrEmpty(pkg) || Device.InstalledApps == null
                            || !Device.InstalledApps.Exists(app => app != null && app.Trim() == pkg))
                        {
                            return null;
                        }
                        AndroidJavaObject launch = new AndroidJavaObject(IntentClass, "android.intent.action.MAIN");
                        launch.categories.Add("android.intent.category.LAUNCHER");
                        launch.package = pkg;
                        return launch;
                    }
                    break;
            }
            throw NoMethod(method);
        }

        object InvokeOnIntent(string method, object[] args)
        {
            switch (method)
            {
                case "setAction":
                    action = Arg(args, 0);
                    return this;
                case "setType":
                    type = Arg(args, 0);
                    return this;
                case "setPackage":
                    package = Arg(args, 0);
                    return this;
                case "setClassName":
                    if (args.Length == 2)
                    {
                        if (args[0] is string) package = (string)args[0];
                        targetClass = Arg(args, 1);
                        return this;
                    }
                    break;
                case "addCategory":
                    categories.Add(Arg(args, 0));
                    return this;
                case "addFlags":
                case "setFlags":
                    if (args.Length == 1 && args[0] is int)
                    {
                        flags = method == "addFlags" ? flags | (int)args[0] : (int)args[0];
                        return this;
                    }
                    break;
                case "putExtra":
                    if (args.Length == 2 && args[0] is string)
                    {
                        PutExtra((string)args[0], args[1]);
                        return this;
                    }
                    break;
                case "getAction":
                    return action;
                case "getType":
                    return type;
                case "getPackage":
                    return package;
                case "getStringExtra":
                    if (args.Length == 1)
                    {
                        foreach (KeyValuePair<string, object> e in extras)
                        {
                            if (e.Key == (string)args[0]) return e.Value as string;
                        }
                        return null;
                    }
                    break;
            }
            throw NoMethod(method);
        }

        void PutExtra(string key, object value)
        {
            extras.RemoveAll(e => e.Key == key);
            extras.Add(new KeyValuePair<string, object>(key, value));
        }

        /// <summary>One line for the device log: action, type, package, class, categories, extras.</summary>
        string Describe()
        {
            StringBuilder line = new StringBuilder();
            line.Append("action=").Append(action ?? "null");
            if (type != null) line.Append(" type=").Append(type);
            if (package != null) line.Append(" package=").Append(package);
            if (targetClass != null) line.Append(" class=").Append(targetClass);
            foreach (string c in categories) line.Append(" category=").Append(c);
            if (flags != 0) line.Append(" flags=0x").Append(flags.ToString("x", CultureInfo.InvariantCulture));
            foreach (KeyValuePair<string, object> e in extras)
            {
                line.Append(" extra[").Append(e.Key).Append("]=");
                AndroidJavaObject inner = e.Value as AndroidJavaObject;
                if (inner != null && inner.javaClass == IntentClass)
                {
                    line.Append('(').Append(inner.Describe()).Append(')');
                }
                else if (e.Value is string)
                {
                    line.Append('"').Append(Escape((string)e.Value)).Append('"');
                }
                else
                {
                    line.Append(e.Value == null ? "null" : Convert.ToString(e.Value, CultureInfo.InvariantCulture));
                }
            }
            return line.ToString();
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>Intent.ACTION_X, EXTRA_X and CATEGORY_X follow Android's naming of their values.</summary>
        static bool TryIntentConstant(string field, out object value)
        {
            value = null;
            if (field.StartsWith("ACTION_", StringComparison.Ordinal))
                value = "android.intent.action." + field.Substring(7);
            else if (field.StartsWith("EXTRA_", StringComparison.Ordinal))
                value = "android.intent.extra." + field.Substring(6);
            else if (field.StartsWith("CATEGORY_", StringComparison.Ordinal))
                value = "android.intent.category." + field.Substring(9);
            return value != null;
        }

        static string Arg(object[] args, int i)
        {
            return args.Length > i ? args[i] as string : null;
        }

        Exception NoMethod(string method)
        {
            return new Exception("java.lang.NoSuchMethodError: no method " + method + " in " + javaClass);
        }

        static T Cast<T>(object value, string what)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            throw new Exception("java.lang.ClassCastException: " + what + " is not a " + typeof(T).Name);
        }
    }

    /// <summary>A Java class, for its static fields and methods.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
