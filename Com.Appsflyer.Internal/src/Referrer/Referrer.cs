/*
 * Managed binding of the abstract Java class Referrer: the static _members ties this type to that
 * Java class, the overridden members report it to the runtime so calls reach the right Java
 * methods, and subclasses supply Start.
 */
using Com.Appsflyer.Internal.Referrer;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Referrer']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/Referrer", DoNotGenerateAcw=true)]
	public abstract partial class Referrer : global::Java.Lang.Object {

		/// <summary>
		/// The raw JNI class handle, for code of this binding that calls JNI directly.
		/// </summary>
		internal static IntPtr class_ref {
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
		/// Wraps an existing Java reference; transfer says whether the new wrapper takes over the
		/// JNI handle or leaves it with the caller.
		/// </summary>
		protected Referrer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/appsflyer/internal/referrer/Referrer", typeof (Referrer));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Referrer']/method[@name='start' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("start", "(Landroid/content/Context;)V", "GetStart_Landroid_content_Context_Handler")]
		public abstract void Start (global::Android.Content.Context? p0);

	}
}
