/*
 * A concrete wrapper for Java objects whose static type is the abstract ContentProviderReferrer.
 * Start is forwarded to whatever Java class actually implements it.
 */
using Com.Appsflyer.Internal.Referrer;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='ContentProviderReferrer']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/ContentProviderReferrer", DoNotGenerateAcw=true)]
	internal class ContentProviderReferrerInvoker : ContentProviderReferrer {

		/// <summary>
		/// Public so the runtime can build it when a Java reference of the abstract type has to be
		/// shown as a managed object.
		/// </summary>
		public ContentProviderReferrerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Same Java class as the abstract type, but with the invoker as the managed peer type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/appsflyer/internal/referrer/ContentProviderReferrer", typeof (ContentProviderReferrerInvoker));
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='ContentProviderReferrer']/method[@name='start' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("start", "(Landroid/content/Context;)V", "GetStart_Landroid_content_Context_Handler")]
		public override unsafe void Start (global::Android.Content.Context? p0)
		{
			const string __id = "start.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Always dispatches virtually, because the method is abstract and only the Java
				// subclass can run it.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

	}
}
