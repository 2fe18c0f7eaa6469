// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI) and for the
// game's Android activity, which is not rebuilt: UnityPlayer.currentActivity is one activity
// object that prints each call with its arguments and answers IsOfferWallEnable with 0 (no offer
// wall here). Its Java class name is the ACTIVITY_CLASS setting (environment), default
// android/app/Activity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static readonly AndroidJavaObject activity = new AndroidJavaObject();
        internal static string ActivityClass { get { return Environment.GetEnvironmentVariable("ACTIVITY_CLASS") ?? "android/app/Activity"; } }

        internal AndroidJavaObject() { }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("activity: " + methodName + "(" + string.Join(", ", args) + ")");
        }
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(ReturnType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && activity is FieldType a) return a;
            return default(FieldType);
        }
    }

    public struct jvalue { }

    /// <summary>Raw JNI by handles: each handle stands for a class name, a member name or the activity.</summary>
    public static class AndroidJNI
    {
        static readonly List<object> handles = new List<object>();
        static IntPtr Handle(object o)
        {
            int i = handles.IndexOf(o);
            if (i < 0) { handles.Add(o); i = handles.Count - 1; }
            return new IntPtr(i + 1);
        }
        static object Target(IntPtr p) { int i = p.ToInt32() - 1; return i >= 0 && i < handles.Count ? handles[i] : null; }

        public static int AttachCurrentThread() { return 0; }
        public static IntPtr FindClass(string name) { return Handle("class " + name); }
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Handle("member " + name); }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return Handle("member " + name); }
        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
        {
            bool current = (string)Target(clazz) == "class com/unity3d/player/UnityPlayer" && (string)Target(fieldID) == "member currentActivity";
            return current ? Handle(AndroidJavaObject.activity) : IntPtr.Zero;
        }
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            string name = Target(clazz) as string;
            return Target(obj) == AndroidJavaObject.activity
                && (name == "class " + AndroidJavaObject.ActivityClass || name == "class android/app/Activity" || name == "class java/lang/Object");
        }
        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            if (Target(obj) is AndroidJavaObject o && Target(methodID) is string m)
                o.Call(m.Substring("member ".Length), args.Cast<object>().ToArray());
        }
    }
}
