// Stand-in for UnityEngine's AndroidJavaObject/AndroidJavaClass (no Android device here): the device.
// Each call is printed "[device] Class.method(arg1, arg2)" and answers the default of the asked type;
// a finishActivity call finishes the activity (Host.Finished).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Host.Print("[device] new " + className + "(" + Join(args) + ")");
        }

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) { Device<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Device<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Device<object>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Device<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Device<T>(fieldName, null); }

        /// <summary>
        /// Dispose does nothing here, while Unity's releases the Java reference the object holds.
        /// </summary>
        public void Dispose()
        {
        }

        T Device<T>(string member, object[] args)
        {
            Host.Print("[device] " + className + "." + member + (args == null ? "" : "(" + Join(args) + ")"));
            Host.Finished |= member == "finishActivity";
            return default(T);
        }

        static string Join(object[] args)
        {
            return string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture)));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Any class name is accepted here, while Unity throws when the Java class cannot be found.
        /// </summary>
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
