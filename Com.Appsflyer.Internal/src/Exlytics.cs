/*
 * Wraps a Java class for .NET code through JNI. It offers static calls to read a long value, to
 * increment it and to pass in an Application, plus a constructor that creates a new Java instance.
 * Every call goes through the one static _members table, which is bound to the Java class name.
 * Each name-and-signature string must match the Java method exactly, or the lookup fails at run
 * time.
 */
using Com.Appsflyer.Internal;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='Exlytics']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/Exlytics", DoNotGenerateAcw=true)]
	public partial class Exlytics : global::Java.Lang.Object {

		/// <summary>
		/// The new modifier hides the base class's class_ref, so this type reports its own Java
		/// class handle and not its parent's.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists; transfer
		/// says whether the wrapper takes ownership of the reference.
		/// </summary>
		protected Exlytics (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/appsflyer/internal/Exlytics", typeof (Exlytics));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='Exlytics']/field[@name='EXCEPTION_COUNT_KEY']"
		[Register ("EXCEPTION_COUNT_KEY")]
		public const string ExceptionCountKey = (string) "exception_number";

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='Exlytics']/constructor[@name='Exlytics' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Exlytics () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the runtime created the Java side first, so a
			// second Java instance must not be made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The instance is created for the runtime type, so a managed subclass gets its own
				// Java peer. The handle is set before FinishCreateInstance because that step works
				// on this.
				JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='Exlytics']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()J", "")]
		public static unsafe long Get ()
		{
			try {
				// The J in the signature is the JNI code for long; null means no arguments.
				return _members.StaticMethods.InvokeInt64Method ("get.()J", null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='Exlytics']/method[@name='increment' and count(parameter)=0]"
		[Register ("increment", "()V", "")]
		public static unsafe void Increment ()
		{
			try {
				_members.StaticMethods.InvokeVoidMethod ("increment.()V", null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='Exlytics']/method[@name='setContext' and count(parameter)=1 and parameter[1][@type='android.app.Application']]"
		[Register ("setContext", "(Landroid/app/Application;)V", "")]
		public static unsafe void SetContext (global::Android.App.Application? p0)
		{
			const string __id = "setContext.(Landroid/app/Application;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps p0, and with it the handle passed above, alive until the Java call
				// returns.
				GC.KeepAlive (p0);
			}
		}

	}
}
