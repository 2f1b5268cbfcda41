// Stand-in for Mono.Android's Android.Runtime glue (RegisterAttribute, JniHandleOwnership,
// IJavaObject, XAPeerMembers, JNIEnv, JNINativeWrapper): the binding's names and attributes stay,
// and a conversion that needs the Java VM throws NotSupportedException; empty values pass as empty.
using System;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;
        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNINativeWrapper
    {
        // Java would call the delegate through the VM; here it is handed back as it is.
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JNIEnv
    {
        static Exception NoJvm(string what) => new NotSupportedException(JniPeerMembers.NoJvm + "JNIEnv." + what + ".");

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : throw NoJvm(nameof(NewString));

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => value == IntPtr.Zero ? null : throw NoJvm(nameof(GetString));

        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : throw NoJvm(nameof(NewArray));

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => array_ptr == IntPtr.Zero ? null : throw NoJvm(nameof(GetArray));

        public static void CopyArray<T>(T[] src, IntPtr dest) { if (src != null && dest != IntPtr.Zero) throw NoJvm(nameof(CopyArray)); }

        public static void CopyArray<T>(IntPtr src, T[] dest) { if (src != IntPtr.Zero && dest != null) throw NoJvm(nameof(CopyArray)); }

        public static void DeleteLocalRef(IntPtr jobject) { }

        // The Java name of a bound type, as its [Register] gives it.
        public static string GetJniName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (Attribute.GetCustomAttribute(t, typeof(RegisterAttribute), false) is RegisterAttribute r)
                    return r.Name;
            return "java/lang/Object";
        }
    }

    public static class JavaList<T>
    {
        // Copies a list into a new Java list: empty passes as empty, anything else needs the VM.
        public static IntPtr ToLocalJniHandle(System.Collections.Generic.IList<T> items) => items == null ? IntPtr.Zero : throw new NotSupportedException(JniPeerMembers.NoJvm + "JavaList.ToLocalJniHandle.");
    }
}
