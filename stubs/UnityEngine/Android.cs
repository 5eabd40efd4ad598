// A plain stand-in for the Unity engine's Android bridge, which stands for the device: it keeps the
// calls made on each Java object, and startActivity prints the intent it was given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className, text;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            text = args.Length > 0 ? className + "(" + string.Join(", ", args) + ")" : className;
        }

        public T GetStatic<T>(string fieldName)
        {
            // Gives the text "Class.field", or an object named that way, unlike Unity, which reads
            // the Java field.
            return typeof(T) == typeof(string) ? (T)(object)(className + "." + fieldName) : (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(className + "." + methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + " " + string.Join(" ", args));
            if (methodName == "startActivity") Console.WriteLine("device: " + className + " starts " + args[0] + ": " + string.Join("; ", ((AndroidJavaObject)args[0]).calls));
        }

        public override string ToString() { return text; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
