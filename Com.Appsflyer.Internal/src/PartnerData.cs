/*
 * Binds a Java class with two overridable methods that take a string-keyed map. Calls from .NET
 * convert the dictionary, and the string where there is one, to JNI local references. They invoke
 * the Java method and then delete those references. Calls from Java enter through the static n_
 * callbacks, which wrap the Java arguments and call the virtual managed method, so an override in
 * a managed subclass receives them. The handler methods named in the Register attributes supply
 * those callbacks when a managed subclass is registered with Java.
 */
using Com.Appsflyer.Internal;
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Appsflyer.Internal {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='PartnerData']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/PartnerData", DoNotGenerateAcw=true)]
	public partial class PartnerData : global::Java.Lang.Object {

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

		protected PartnerData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/appsflyer/internal/PartnerData", typeof (PartnerData));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='PartnerData']/field[@name='KEY']"
		[Register ("KEY")]
		public const string Key = (string) "partner_data";

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='PartnerData']/constructor[@name='PartnerData' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe PartnerData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Caches the callback delegate so it is only wrapped once; it is null until
		/// GetAdd_Ljava_util_Map_Handler first runs.
		/// </summary>
		static Delegate? cb_add_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetAdd_Ljava_util_Map_Handler ()
		{
			// The check is unsynchronised, so two threads may each build a delegate; both are
			// equivalent, and the last one stored is kept.
			if (cb_add_Ljava_util_Map_ == null)
				cb_add_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Add_Ljava_util_Map_);
			return cb_add_Ljava_util_Map_;
		}

		/// <summary>
		/// This is the entry point when Java calls add on an object with a managed peer. The
		/// receiver and map are wrapped without taking ownership, because Java still owns those
		/// references.
		/// </summary>
		static void n_Add_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			PartnerData __this = global::Java.Lang.Object.GetObject<PartnerData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Add (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='PartnerData']/method[@name='add' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[Register ("add", "(Ljava/util/Map;)V", "GetAdd_Ljava_util_Map_Handler")]
		public virtual unsafe void Add (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object>? p0)
		{
			const string __id = "add.(Ljava/util/Map;)V";
			// The dictionary becomes a Java Map local reference. This reference must be freed in
			// the finally block below.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The virtual invoke calls Java non-virtually when this is a managed subclass. An
				// override that calls base.Add therefore reaches the Java code instead of
				// recursing back into itself.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Freeing the reference in finally also runs when the call throws. Local
				// references are a limited per-thread resource.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed set callback, built lazily like the add handler
		/// above.
		/// </summary>
		static Delegate? cb_set_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetSet_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_set_Ljava_lang_String_Ljava_util_Map_ == null)
				cb_set_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Set_Ljava_lang_String_Ljava_util_Map_);
			return cb_set_Ljava_lang_String_Ljava_util_Map_;
		}

		static void n_Set_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			PartnerData __this = global::Java.Lang.Object.GetObject<PartnerData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a managed string; the JNI reference stays owned by the
			// caller.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var p1 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.Set (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal']/class[@name='PartnerData']/method[@name='set' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map']]"
		[Register ("set", "(Ljava/lang/String;Ljava/util/Map;)V", "GetSet_Ljava_lang_String_Ljava_util_Map_Handler")]
		public virtual unsafe void Set (string p0, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object>? p1)
		{
			const string __id = "set.(Ljava/lang/String;Ljava/util/Map;)V";
			// A Java string is created as a local reference; it and the map reference are both
			// deleted after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// Only the dictionary is kept alive. The string has already been copied into its
				// own Java object.
				GC.KeepAlive (p1);
			}
		}

	}
}
