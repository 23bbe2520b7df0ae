// Stand-in for UnityEngine.AndroidJavaClass (Unity 4): there is no Java side here, so its calls throw (SlibBridge catches them).
using System;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        private Exception NoJava(string methodName)
        {
            return new InvalidOperationException("No Java runtime: cannot call " + className + "." + methodName);
        }
    }
}
