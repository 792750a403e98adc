/*
 * An abstract managed view of a Java subclass of Referrer. It adds only the JNI plumbing that
 * binds it to its own Java class. Java instances of it are wrapped through
 * ContentProviderReferrerInvoker, which supplies the Start override.
 */
using Com.Appsflyer.Internal.Referrer;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='ContentProviderReferrer']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/ContentProviderReferrer", DoNotGenerateAcw=true)]
	public abstract partial class ContentProviderReferrer : global::Com.Appsflyer.Internal.Referrer.Referrer {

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
		/// Used when wrapping an existing Java object. This abstract type cannot be created
		/// directly from .NET.
		/// </summary>
		protected ContentProviderReferrer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/appsflyer/internal/referrer/ContentProviderReferrer", typeof (ContentProviderReferrer));
	}
}
