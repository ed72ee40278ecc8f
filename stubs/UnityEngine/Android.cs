// Stand-in for Unity's Android Java bridge (UnityEngine): there is no phone here, so each call is
// printed as one line, "android: receiver.method(arguments)", and nothing else happens but that
// runOnUiThread runs its runnable.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string name;
        public AndroidJavaObject(string className, params object[] args) => name = args.Length == 0 ? className : className + Arguments(args);

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
        }
        public T Call<T>(string methodName, params object[] args) => Returned<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Returned<T>(methodName, args);
        /// <summary>A string field answers its own name, an int 0, an object field an object named by it.</summary>
        public T GetStatic<T>(string fieldName) =>
            (T)(typeof(T) == typeof(string) ? fieldName : typeof(T) == typeof(int) ? 0 : (object)new AndroidJavaObject(fieldName));
        public void Dispose() { }
        public override string ToString() => name;

        T Returned<T>(string methodName, object[] args)
        {
            Print(methodName, args);
            return (T)(object)new AndroidJavaObject(name + "." + methodName + Arguments(args));
        }
        void Print(string methodName, object[] args) => Console.WriteLine("android: " + name + "." + methodName + Arguments(args));
        static string Arguments(object[] args) => "(" + string.Join(", ", args.Select(a => a is Delegate d ? d.Method.Name : a)) + ")";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
