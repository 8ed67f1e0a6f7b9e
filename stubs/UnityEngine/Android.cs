// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass, the device's stand-in; each call is recorded and printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static List<string> Calls = new List<string>();

        readonly string className;

        readonly object[] args;

        internal AndroidJavaObject(string className, object[] args, string call)
        {
            this.className = className;
            this.args = args;
            if (call != null)
            {
                Record(call);
            }
        }

        public AndroidJavaObject(string className, params object[] args) : this(className, args, "new " + className + Join(args))
        {
        }

        public void Call(string methodName, params object[] args) => Record(className + "." + methodName + Join(args));

        //java.io.File's exists answers from the file system
        public T Call<T>(string methodName, params object[] args)
        {
            Record(className + "." + methodName + Join(args));
            // Every other call gives default here, unlike Unity, which returns the Java method's
            // result.
            return className == "java.io.File" && methodName == "exists" ? (T)(object)File.Exists((string)this.args[0]) : default;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(className + "." + methodName + Join(args));
            return Made<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(className + "." + fieldName);
            // A string field gives its own name here, unlike Unity, which reads the Java field's
            // value.
            return typeof(T) == typeof(string) ? (T)(object)fieldName : Made<T>(fieldName);
        }

        public override string ToString() => className;

        static T Made<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, new object[0], null) : default;

        static string Join(object[] args) => "(" + string.Join(", ", args) + ")";

        static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine("Android: " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, new object[0], "class " + className)
        {
        }
    }
}
