// Stand-in for Mono.Android: the Java types the app uses.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Base of the Java-side classes; a boxed value (an array from a bundle) converts back
    /// explicitly, as the Java bindings allow.
    /// </summary>
    public class Object : IDisposable
    {
        internal object Value;

        public Object() { }

        internal Object(object value)
        {
            Value = value;
        }

        public static explicit operator Object[](Object o) => (Object[])o?.Value;

        public static explicit operator byte[](Object o) => (byte[])o?.Value;

        public static Object Wrap(object value) => value == null ? null : value as Object ?? new Object(value);

        public virtual void Dispose() { }
    }

    public interface ICharSequence
    {
        string ToString();
    }

    public static class Thread
    {
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }
}
