/*
 * Wraps a Java Referrer subclass that is built with a Runnable. It gives managed access to its
 * oldMap instance field and to an overridable Start method. Start calls from .NET go to Java
 * through _members. Java calls to start on a managed subclass come back through
 * n_Start_Landroid_content_Context_ to the virtual Start.
 */
using Com.Appsflyer.Internal.Referrer;
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='GoogleReferrer']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/GoogleReferrer", DoNotGenerateAcw=true)]
	public partial class GoogleReferrer : global::Com.Appsflyer.Internal.Referrer.Referrer {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='GoogleReferrer']/field[@name='oldMap']"
		[Register ("oldMap")]
		public global::System.Collections.IDictionary? OldMap {
			// Reads the Java field on each access and wraps the returned local reference. With
			// TransferLocalRef the wrapper owns that reference.
			get {
				const string __id = "oldMap.Ljava/util/Map;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaDictionary.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The value is turned into a temporary local reference and stored in the field. The
			// temporary reference is then deleted, since the Java field holds its own reference.
			set {
				const string __id = "oldMap.Ljava/util/Map;";
				IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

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

		protected GoogleReferrer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/appsflyer/internal/referrer/GoogleReferrer", typeof (GoogleReferrer));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='GoogleReferrer']/constructor[@name='GoogleReferrer' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
		[Register (".ctor", "(Ljava/lang/Runnable;)V", "")]
		public unsafe GoogleReferrer (global::Java.Lang.IRunnable? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object when the runtime has already attached a handle.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Runnable is passed to the Java constructor as a Java null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/Runnable;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/Runnable;)V", this, __args);
			} finally {
				// Keeps the Runnable's wrapper alive until both creation steps have used its
				// handle.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Lazily built delegate that lets Java call start on a managed subclass.
		/// </summary>
		static Delegate? cb_start_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetStart_Landroid_content_Context_Handler ()
		{
			if (cb_start_Landroid_content_Context_ == null)
				cb_start_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Start_Landroid_content_Context_);
			return cb_start_Landroid_content_Context_;
		}

		static void n_Start_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			GoogleReferrer __this = global::Java.Lang.Object.GetObject<GoogleReferrer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The context is left nullable, unlike the receiver, because Java may pass null.
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Start (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='GoogleReferrer']/method[@name='start' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("start", "(Landroid/content/Context;)V", "GetStart_Landroid_content_Context_Handler")]
		public override unsafe void Start (global::Android.Content.Context? p0)
		{
			const string __id = "start.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Virtual dispatch lets Java run the most derived start. A managed subclass
				// calling base.Start reaches the Java implementation.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

	}
}
