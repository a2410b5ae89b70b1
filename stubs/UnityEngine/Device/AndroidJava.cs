// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass (no Java here): calls return stand-in objects or default values; static fields are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
        public readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        static T Result<T>(string name) => typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(name) : default(T);
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Result<T>(methodName);
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName);
        public T GetStatic<T>(string fieldName) => statics.TryGetValue(className + "." + fieldName, out object v) ? (T)v : Result<T>(fieldName);
        public void SetStatic<T>(string fieldName, T value) { statics[className + "." + fieldName] = value; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
