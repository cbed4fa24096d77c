// Stand-in for the Unity engine: AndroidJavaClass / AndroidJavaObject, the phone side; each call is printed.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string path;

        internal AndroidJavaObject(string path)
        {
            this.path = path;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(path + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        // The phone's answer is the type's default.
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        // An object field gives a stand-in for that object, so calls on it are printed too;
        // any other field gives the type's default.
        public T GetStatic<T>(string fieldName)
        {
            Print(path + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(path + "." + fieldName);
            }
            return default(T);
        }

        protected static void Print(string text)
        {
            Console.WriteLine("android: " + text);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            Print("class " + className);
        }
    }
}
