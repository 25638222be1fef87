// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (Unity is not on this machine). There is no
// Java VM here (the simulated device is not Android), so making one throws, as Unity does off Android;
// callers (CShareActor) catch that and report the share as failed. No object is ever made, so the calls
// below are never reached: they throw the same way rather than answer.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception("AndroidJavaObject " + className + ": no Java VM on this platform");
        }

        public void Call(string methodName, params object[] args) { throw NoVM(methodName); }
        public T Call<T>(string methodName, params object[] args) => throw NoVM(methodName);
        public T CallStatic<T>(string methodName, params object[] args) => throw NoVM(methodName);
        public T GetStatic<T>(string fieldName) => throw NoVM(fieldName);
        public void Dispose() { }

        static Exception NoVM(string member) => new Exception("AndroidJavaObject." + member + ": no Java VM on this platform");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
