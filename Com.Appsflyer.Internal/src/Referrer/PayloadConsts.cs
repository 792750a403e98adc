/*
 * Declares a second managed name for the same Java class as Payload. The Obsolete attribute's true
 * flag turns any use of it into a compile error.
 */
using Com.Appsflyer.Internal.Referrer;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/Payload", DoNotGenerateAcw=true)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Naming", "CA1711:DoNotUseReservedSuffix", Justification="API already in production")]
	[global::System.ObsoleteAttribute (@"Use the 'Payload' type. This type will be removed in a future release.", true)]
	public abstract partial class PayloadConsts : global::Com.Appsflyer.Internal.Referrer.Payload {

		/// <summary>
		/// The private constructor stops code outside the class from creating or deriving from this
		/// type.
		/// </summary>
		private PayloadConsts ()
		{
		}
	}
}
