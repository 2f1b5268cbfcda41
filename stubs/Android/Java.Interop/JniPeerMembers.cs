// Stand-in for Java.Interop's peer plumbing (JniPeerMembers, JniType, JniObjectReference, the
// instance/static member tables, JniArgumentValue, IJavaPeerable): there is no Java VM here, so a
// table keeps its names and each call that would go into Java throws NotSupportedException.
using System;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) => Handle = handle;
        public IntPtr Handle { get; }
    }

    public class JniType
    {
        // No class is loaded without a VM: the reference stays empty.
        public JniObjectReference PeerReference => default;
    }

    public class JniPeerMembers
    {
        internal const string NoJvm = "There is no Java VM on this machine: the Android platform stand-in cannot call ";

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            // Java.Interop looks this type up by its class name in the VM; here it is made with no
            // class, whatever the name, so its reference stays empty.
            JniPeerType = new JniType();
            InstanceMethods = new JniInstanceMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        /// <summary>
        /// The message joins the Java type name and the member, so "android/view/View" with
        /// "getWidth.()I" ends in "cannot call android/view/View.getWidth.()I."
        /// </summary>
        internal Exception CannotCall(string member) => new NotSupportedException(NoJvm + JniPeerTypeName + "." + member + ".");
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers _members;
        internal JniInstanceMethods(JniPeerMembers members) => _members = members;

        /// <summary>
        /// Java.Interop allocates the Java object here, and FinishCreateInstance then runs its
        /// constructor; in this stub both throw, naming the constructor as "&lt;init&gt;" followed
        /// by its signature.
        /// </summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => throw _members.CannotCall("<init>" + constructorSignature);
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall("<init>" + constructorSignature);

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public char InvokeVirtualCharMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);

        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public char InvokeAbstractCharMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public float InvokeAbstractSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);

        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
        public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw _members.CannotCall(encodedMember);
    }

    public sealed class JniInstanceFields
    {
        readonly JniPeerMembers _members;
        internal JniInstanceFields(JniPeerMembers members) => _members = members;

        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => throw _members.CannotCall(encodedMember);
        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => throw _members.CannotCall(encodedMember);
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers _members;
        internal JniStaticFields(JniPeerMembers members) => _members = members;

        public JniObjectReference GetObjectValue(string encodedMember) => throw _members.CannotCall(encodedMember);
    }

    // One argument of a Java call, kept as its raw bits (calls take these as stackalloc'd arrays).
    public readonly struct JniArgumentValue
    {
        readonly long _bits;
        public JniArgumentValue(bool value) => _bits = value ? 1 : 0;
        public JniArgumentValue(int value) => _bits = value;
        public JniArgumentValue(float value) => _bits = BitConverter.SingleToInt32Bits(value);
        public JniArgumentValue(IntPtr value) => _bits = (long)value;
    }
}
