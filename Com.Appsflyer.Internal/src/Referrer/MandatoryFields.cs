/*
 * Binds a Java class that extends HashMap. Instances are Java hash maps that can be created from
 * .NET with no arguments or wrapped from existing Java references. It declares no members of its
 * own, so all map operations come from the HashMap base binding. They run against this Java class
 * through _members.
 */
using Com.Appsflyer.Internal.Referrer;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='MandatoryFields']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/MandatoryFields", DoNotGenerateAcw=true)]
	public partial class MandatoryFields : global::Java.Util.HashMap {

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
		/// Used by the runtime to wrap an existing Java map without creating a new one.
		/// </summary>
		protected MandatoryFields (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/appsflyer/internal/referrer/MandatoryFields", typeof (MandatoryFields));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='MandatoryFields']/constructor[@name='MandatoryFields' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MandatoryFields () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle here means the Java object already exists, so the Java constructor must not
			// run a second time.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference __o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// The wrapper takes over the new object's local reference before the Java
				// constructor completes.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
