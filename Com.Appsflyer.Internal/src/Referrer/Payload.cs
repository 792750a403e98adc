using Com.Appsflyer.Internal.Referrer;
using System;
using Android.Runtime;

namespace Com.Appsflyer.Internal.Referrer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']"
	[global::Android.Runtime.Register ("com/appsflyer/internal/referrer/Payload", DoNotGenerateAcw=true)]
	public abstract partial class Payload : global::Java.Lang.Object {

		/// <summary>
		/// Being internal, this constructor means no code outside this assembly can create or
		/// subclass Payload, so the class only holds key names and values for referrer reports.
		/// Keys such as api_ver, source, type and referrer name entries. RESPONSE_* values are
		/// upper-case status words, and SOURCE_* values are lower-case source names. Several
		/// constant names differ from their strings (HUAWEI_RFR_EX is "referrer_ex" and
		/// HUAWEI_TRACK_ID is "track_id"), and lookups use the string. These are const, so their
		/// values are compiled into the assemblies that use them: a change here reaches callers
		/// only after they recompile, and each value must stay equal to the Java field named in its
		/// Register attribute.
		/// </summary>
		internal Payload ()
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='API']"
		[Register ("API")]
		public const string Api = (string) "api_ver";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='API_NAME']"
		[Register ("API_NAME")]
		public const string ApiName = (string) "api_ver_name";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='ATTR_TYPE']"
		[Register ("ATTR_TYPE")]
		public const string AttrType = (string) "attr_type";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='CLICK_SERVER_TS']"
		[Register ("CLICK_SERVER_TS")]
		public const string ClickServerTs = (string) "click_server_ts";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='CLICK_TS']"
		[Register ("CLICK_TS")]
		public const string ClickTs = (string) "click_ts";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='CUSTOM']"
		[Register ("CUSTOM")]
		public const string Custom = (string) "custom";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='GOOGLE_CUSTOM']"
		[Register ("GOOGLE_CUSTOM")]
		public const string GoogleCustom = (string) "google_custom";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='HUAWEI_CUSTOM']"
		[Register ("HUAWEI_CUSTOM")]
		public const string HuaweiCustom = (string) "huawei_custom";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='HUAWEI_RFR_EX']"
		[Register ("HUAWEI_RFR_EX")]
		public const string HuaweiRfrEx = (string) "referrer_ex";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='HUAWEI_TRACK_ID']"
		[Register ("HUAWEI_TRACK_ID")]
		public const string HuaweiTrackId = (string) "track_id";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='INSTALL_BEGIN_SERVER_TS']"
		[Register ("INSTALL_BEGIN_SERVER_TS")]
		public const string InstallBeginServerTs = (string) "install_begin_server_ts";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='INSTALL_BEGIN_TS']"
		[Register ("INSTALL_BEGIN_TS")]
		public const string InstallBeginTs = (string) "install_begin_ts";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='INSTALL_END_TS']"
		[Register ("INSTALL_END_TS")]
		public const string InstallEndTs = (string) "install_end_ts";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='INSTALL_VERSION']"
		[Register ("INSTALL_VERSION")]
		public const string InstallVersion = (string) "install_version";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='INSTANT']"
		[Register ("INSTANT")]
		public const string Instant = (string) "instant";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='LATENCY']"
		[Register ("LATENCY")]
		public const string Latency = (string) "latency";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='ORGANIC_KEYWORDS']"
		[Register ("ORGANIC_KEYWORDS")]
		public const string OrganicKeywords = (string) "organic_keywords";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE']"
		[Register ("RESPONSE")]
		public const string Response = (string) "response";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE_DEVELOPER_ERROR']"
		[Register ("RESPONSE_DEVELOPER_ERROR")]
		public const string ResponseDeveloperError = (string) "DEVELOPER_ERROR";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE_FEATURE_NOT_SUPPORTED']"
		[Register ("RESPONSE_FEATURE_NOT_SUPPORTED")]
		public const string ResponseFeatureNotSupported = (string) "FEATURE_NOT_SUPPORTED";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE_OK']"
		[Register ("RESPONSE_OK")]
		public const string ResponseOk = (string) "OK";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE_SERVICE_DISCONNECTED']"
		[Register ("RESPONSE_SERVICE_DISCONNECTED")]
		public const string ResponseServiceDisconnected = (string) "SERVICE_DISCONNECTED";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE_SERVICE_UNAVAILABLE']"
		[Register ("RESPONSE_SERVICE_UNAVAILABLE")]
		public const string ResponseServiceUnavailable = (string) "SERVICE_UNAVAILABLE";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RESPONSE_TIMEOUT']"
		[Register ("RESPONSE_TIMEOUT")]
		public const string ResponseTimeout = (string) "TIMEOUT";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RFR']"
		[Register ("RFR")]
		public const string Rfr = (string) "referrer";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='RFRS']"
		[Register ("RFRS")]
		public const string Rfrs = (string) "referrers";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='SOURCE']"
		[Register ("SOURCE")]
		public const string Source = (string) "source";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='SOURCE_GOOGLE']"
		[Register ("SOURCE_GOOGLE")]
		public const string SourceGoogle = (string) "google";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='SOURCE_HUAWEI']"
		[Register ("SOURCE_HUAWEI")]
		public const string SourceHuawei = (string) "huawei";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='SOURCE_SAMSUNG']"
		[Register ("SOURCE_SAMSUNG")]
		public const string SourceSamsung = (string) "samsung";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='TYPE']"
		[Register ("TYPE")]
		public const string Type = (string) "type";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.appsflyer.internal.referrer']/class[@name='Payload']/field[@name='TYPE_STORE']"
		[Register ("TYPE_STORE")]
		public const string TypeStore = (string) "store";
	}
}
