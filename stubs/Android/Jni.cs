// Stand-in for the Java VM behind Mono.Android and Java.Interop: Java objects are C# objects in a
// handle table. A Java class is a C# class marked [JavaClass("jni/Name")] in an assembly that the app
// ships; a member id "name.(signature)" (a field: "name.type", a constructor: its signature)
// dispatches to the member marked [JavaMember(id)], searched from the object's own class upwards.
// A Java string is a .NET string. A managed peer with no Java class stands for itself on the Java
// side, and Java calls reach its members marked [Register(name, signature, ...)].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Field)]
    public class JavaMemberAttribute : Attribute
    {
        public JavaMemberAttribute(string id) { Id = id; }
        public string Id { get; }
    }

    public static class JavaVM
    {
        static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
        static readonly ConditionalWeakTable<object, Java.Lang.Object> peers = new ConditionalWeakTable<object, Java.Lang.Object>();
        static Dictionary<string, Type> classes;
        static long next;

        public static IntPtr NewRef(object javaObject)
        {
            if (javaObject == null)
                return IntPtr.Zero;
            lock (refs)
            {
                var handle = new IntPtr(++next);
                refs[handle] = javaObject;
                return handle;
            }
        }

        public static object Deref(IntPtr handle)
        {
            lock (refs)
                return handle == IntPtr.Zero ? null : refs[handle];
        }

        public static void DeleteRef(IntPtr handle)
        {
            lock (refs)
                refs.Remove(handle);
        }

        /// <summary>The Java class of that name, as the class loader finds it in the app's code.</summary>
        public static Type FindClass(string name)
        {
            var mono = typeof(JavaClassAttribute).Assembly;
            classes ??= Android.Emulator.AppAssemblies().Where(a => a == mono || a.GetReferencedAssemblies().Any(r => r.Name == mono.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => t.GetCustomAttribute<JavaClassAttribute>() != null).ToDictionary(t => t.GetCustomAttribute<JavaClassAttribute>().Name);
            // A missing class throws TypeLoadException here, while Java.Interop raises the Java
            // error NoClassDefFoundError.
            return classes.TryGetValue(name, out var type) ? type : throw new TypeLoadException("java.lang.NoClassDefFoundError: " + name);
        }

        internal static void SetPeer(object javaObject, Java.Lang.Object peer) => peers.AddOrUpdate(javaObject, peer);
        internal static Java.Lang.Object PeerOf(object javaObject) => peers.TryGetValue(javaObject, out var peer) ? peer : null;

        static MemberInfo Member(Type type, string id, BindingFlags flags) =>
            type.GetMembers(flags | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.GetCustomAttribute<JavaMemberAttribute>()?.Id == id) ??
            (type.BaseType != null ? Member(type.BaseType, id, flags) : null) ??
            throw new MissingMemberException("java.lang.NoSuchMethodError: " + id);

        /// <summary>A call on an object, or a static call when target is a class.</summary>
        public static object Call(object target, string id, object[] args)
        {
            if (target is Type type)
                return ((MethodInfo)Member(type, id, BindingFlags.Static)).Invoke(null, args);
            if (target.GetType().GetCustomAttribute<JavaClassAttribute>() == null)
                return CallPeer(target, id, args);
            return ((MethodInfo)Member(target.GetType(), id, BindingFlags.Instance)).Invoke(target, args);
        }

        static object CallPeer(object peer, string id, object[] args)
        {
            var method = peer.GetType().GetInterfaces().SelectMany(i => i.GetMethods()).Concat(peer.GetType().GetMethods())
                .FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>() is RegisterAttribute r && r.Name + "." + r.Signature == id);
            if (method != null)
                return method.Invoke(peer, args);
            return id == "toString.()Ljava/lang/String;" ? peer.GetType().FullName + "@" + RuntimeHelpers.GetHashCode(peer).ToString("x") : throw new MissingMemberException("java.lang.NoSuchMethodError: " + id);
        }

        public static void Construct(object javaObject, string signature, object[] args) =>
            ((ConstructorInfo)Member(javaObject.GetType(), signature, BindingFlags.Instance)).Invoke(javaObject, args);

        public static FieldInfo Field(object javaObject, string id) => (FieldInfo)Member(javaObject.GetType(), id, BindingFlags.Instance);

        /// <summary>The arguments for a signature such as "(Ljava/lang/String;Ljava/util/Map;)V": objects only.</summary>
        internal static unsafe object[] Arguments(string id, JniArgumentValue* args)
        {
            var signature = id.Substring(id.IndexOf('(') + 1, id.IndexOf(')') - id.IndexOf('(') - 1);
            var count = 0;
            for (var i = 0; i < signature.Length; i++, count++)
            {
                while (signature[i] == '[')
                    i++;
                // Any primitive in the signature throws here, where JNI would pass ints, longs,
                // booleans and the like.
                if (signature[i] == 'L')
                    i = signature.IndexOf(';', i);
                else
                    throw new NotSupportedException("Only object arguments are passed: " + id);
            }
            return Enumerable.Range(0, count).Select(i => Deref(args[i].Handle)).ToArray();
        }
    }

    public class JniType
    {
        internal JniType(Type javaClass) { Class = javaClass; PeerReference = new JniObjectReference(JavaVM.NewRef(javaClass)); }
        internal Type Class { get; }
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(JavaVM.FindClass(jniPeerTypeName));
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields();
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        /// <summary>Allocates the Java object; FinishCreateInstance runs its constructor.</summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) =>
            new JniObjectReference(JavaVM.NewRef(RuntimeHelpers.GetUninitializedObject(members.JniPeerType.Class)));

        public void FinishCreateInstance(string constructorSignature, Java.Lang.Object self, JniArgumentValue* parameters) =>
            JavaVM.Construct(JavaVM.Deref(self.Handle), constructorSignature, JavaVM.Arguments(constructorSignature, parameters));

        public void InvokeVirtualVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) =>
            JavaVM.Call(JavaVM.Deref(self.Handle), encodedMember, JavaVM.Arguments(encodedMember, parameters));

        public void InvokeAbstractVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) =>
            InvokeVirtualVoidMethod(encodedMember, self, parameters);
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;
        internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) =>
            JavaVM.Call(members.JniPeerType.Class, encodedMember, JavaVM.Arguments(encodedMember, parameters));

        public long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) =>
            (long)JavaVM.Call(members.JniPeerType.Class, encodedMember, JavaVM.Arguments(encodedMember, parameters));
    }

    public sealed class JniInstanceFields
    {
        /// <summary>A new local reference to the field's value.</summary>
        public JniObjectReference GetObjectValue(string encodedMember, Java.Lang.Object self)
        {
            var target = JavaVM.Deref(self.Handle);
            return new JniObjectReference(JavaVM.NewRef(JavaVM.Field(target, encodedMember).GetValue(target)));
        }

        public void SetValue(string encodedMember, Java.Lang.Object self, JniObjectReference value)
        {
            var target = JavaVM.Deref(self.Handle);
            JavaVM.Field(target, encodedMember).SetValue(target, JavaVM.Deref(value.Handle));
        }
    }
}

namespace Android.Runtime
{
    using Java.Interop;

    [AttributeUsage(AttributeTargets.All)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    public struct JniArgumentValue
    {
        /// <summary>
        /// Only a reference handle can be wrapped in this stub; Java.Interop's JniArgumentValue
        /// also has constructors for primitive values such as int, long and bool.
        /// </summary>
        public JniArgumentValue(IntPtr value) { Handle = value; }
        internal IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate comes back unchanged, whereas Mono.Android wraps it so that an exception
        /// thrown in managed code is raised on the Java side.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => JavaVM.NewRef(text);

        public static string GetString(IntPtr handle, JniHandleOwnership transfer)
        {
            var text = (string)JavaVM.Deref(handle);
            if (transfer != JniHandleOwnership.DoNotTransfer)
                JavaVM.DeleteRef(handle);
            return text;
        }

        public static void DeleteLocalRef(IntPtr handle) => JavaVM.DeleteRef(handle);

        /// <summary>A new object of the Java class, built by the constructor of that signature.</summary>
        public static IntPtr CreateInstance(string jniClassName, string signature)
        {
            var javaObject = RuntimeHelpers.GetUninitializedObject(JavaVM.FindClass(jniClassName));
            JavaVM.Construct(javaObject, signature, new object[0]);
            return JavaVM.NewRef(javaObject);
        }
    }

    /// <summary>
    /// A Java map seen from C#: FromJniHandle gives the Java map itself, so changes act on it; any
    /// other dictionary is copied into a new java.util.HashMap.
    /// </summary>
    public class JavaDictionary
    {
        public static IDictionary FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var map = (IDictionary)JavaVM.Deref(handle);
            if (transfer != JniHandleOwnership.DoNotTransfer)
                JavaVM.DeleteRef(handle);
            return map;
        }

        public static IntPtr ToLocalJniHandle(IDictionary dictionary)
        {
            if (dictionary == null)
                return IntPtr.Zero;
            if (dictionary.GetType().GetCustomAttribute<JavaClassAttribute>() != null)
                return JavaVM.NewRef(dictionary);
            var map = new Jvm.HashMap();
            foreach (DictionaryEntry entry in dictionary)
                map[ToJava(entry.Key)] = ToJava(entry.Value);
            return JavaVM.NewRef(map);
        }

        internal static object ToJava(object value) => value is Java.Lang.Object peer ? JavaVM.Deref(peer.Handle) : value;
    }

    /// <summary>
    /// FromJniHandle here gives a copy, so changes made to it don't reach the Java map;
    /// Mono.Android's JavaDictionary&lt;K,V&gt; wraps the map itself.
    /// </summary>
    public class JavaDictionary<K, V> : JavaDictionary
    {
        /// <summary>A copy of the Java map's entries, with Java objects as their managed peers.</summary>
        public static new IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            JavaDictionary.FromJniHandle(handle, transfer)?.Cast<DictionaryEntry>().ToDictionary(e => (K)ToManaged(e.Key, typeof(K)), e => (V)ToManaged(e.Value, typeof(V)));

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary) =>
            JavaDictionary.ToLocalJniHandle(dictionary == null ? null : new Dictionary<K, V>(dictionary));

        static object ToManaged(object value, Type type) =>
            value == null || type.IsInstanceOfType(value) ? value :
            value is string text ? new Java.Lang.String(text) :
            Java.Lang.Object.GetObject<Java.Lang.Object>(JavaVM.NewRef(value), JniHandleOwnership.TransferLocalRef);
    }
}

namespace Jvm
{
    using Java.Interop;

    /// <summary>java.util.HashMap on the Java side.</summary>
    [JavaClass("java/util/HashMap")]
    public class HashMap : Dictionary<object, object>
    {
        [JavaMember("()V")]
        public HashMap() { }

        [JavaMember("toString.()Ljava/lang/String;")]
        public override string ToString() => "{" + string.Join(", ", this.Select(e => e.Key + "=" + e.Value)) + "}";
    }
}

namespace Java.Lang
{
    using Java.Interop;

    public class Object : IDisposable
    {
        IntPtr handle;
        readonly bool managedOnly;

        /// <summary>A peer made in C#: it stands for itself on the Java side.</summary>
        public Object() { managedOnly = true; }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer) => SetHandle(javaReference, transfer);

        public IntPtr Handle
        {
            get
            {
                // The handle is made lazily on first use and points at this C# object; in
                // Mono.Android the constructor creates the Java object of the generated wrapper
                // class at once.
                if (handle == IntPtr.Zero && managedOnly)
                    handle = JavaVM.NewRef(this);
                return handle;
            }
        }

        /// <summary>
        /// This is null in this stub; in Mono.Android the members of Java.Lang.Object describe
        /// java/lang/Object.
        /// </summary>
        public virtual JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual System.Type ThresholdType => null;
        /// <summary>
        /// Name here is the C# type's full name, while Mono.Android gives the Java class name, such
        /// as java.lang.String.
        /// </summary>
        public Class Class => new Class(GetType());

        /// <summary>A local reference is taken over; otherwise the peer makes its own.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return;
            var javaObject = JavaVM.Deref(value);
            handle = transfer == JniHandleOwnership.DoNotTransfer ? JavaVM.NewRef(javaObject) : value;
            JavaVM.SetPeer(javaObject, this);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => GetObject<T>(handle, transfer);

        /// <summary>The peer of the Java object; an abstract type is wrapped by its Invoker.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            var javaObject = JavaVM.Deref(handle);
            if (javaObject == null)
                return null;
            if (javaObject is T self || JavaVM.PeerOf(javaObject) is T peer && (self = peer) != null)
            {
                if (transfer != JniHandleOwnership.DoNotTransfer)
                    JavaVM.DeleteRef(handle);
                return self;
            }
            var type = typeof(T).IsAbstract ? typeof(T).Assembly.GetType(typeof(T).FullName + "Invoker") : typeof(T);
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
        }

        /// <summary>Java's toString of the object.</summary>
        public override string ToString() => managedOnly ? base.ToString() : (string)JavaVM.Call(JavaVM.Deref(Handle), "toString.()Ljava/lang/String;", new object[0]);

        public void Dispose() => Dispose(true);
        /// <summary>
        /// The body is empty, so disposing releases no reference and the handle stays in the table;
        /// Mono.Android frees the Java reference here.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }

    public class Class
    {
        internal Class(System.Type type) { Name = type.FullName; }
        public string Name { get; }
    }

    public class String : Object
    {
        public String(string value) : base(JavaVM.NewRef(value), JniHandleOwnership.TransferLocalRef) { }
        public override string ToString() => (string)JavaVM.Deref(Handle);
    }

    public interface IRunnable
    {
        [Register("run", "()V", "")]
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action handler;
        public Runnable(Action handler) { this.handler = handler; }
        public void Run() => handler();
    }
}

namespace Java.Util
{
    public class HashMap : Java.Lang.Object
    {
        /// <summary>
        /// Only the handle constructor exists here; Mono.Android's Java.Util.HashMap also has
        /// public constructors such as HashMap().
        /// </summary>
        protected HashMap(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
