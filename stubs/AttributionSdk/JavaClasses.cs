// Stand-in for the attribution SDK's Java classes behind the binding, written from the binding's
// members and names: Exlytics keeps an exception count for the Application given to setContext;
// PartnerData keeps the partners' maps; a referrer's start fills its map under Payload's keys
// (GoogleReferrer from the device's install referrer, the INSTALL_REFERRER setting, else
// FEATURE_NOT_SUPPORTED), keeping the previous map in oldMap, then runs its Runnable.
// HuaweiReferrer is a concrete ContentProviderReferrer: the Huawei store's content provider is not on
// this device. MandatoryFields is a java.util.HashMap.
using System.Collections;
using System.Collections.Generic;
using Android;
using Java.Interop;

namespace Jvm.Attribution
{
    [JavaClass("com/appsflyer/internal/Exlytics")]
    public class Exlytics
    {
        const string EXCEPTION_COUNT_KEY = "exception_number";
        static readonly Dictionary<object, HashMap> preferences = new Dictionary<object, HashMap>();
        static object context;

        [JavaMember("()V")]
        public Exlytics() { }

        [JavaMember("setContext.(Landroid/app/Application;)V")]
        static void SetContext(object application) => context = application;

        [JavaMember("get.()J")]
        static long Get() => context != null && preferences.TryGetValue(context, out var kept) ? (long)kept[EXCEPTION_COUNT_KEY] : 0;

        [JavaMember("increment.()V")]
        static void Increment()
        {
            if (context == null)
                return;
            var count = Get() + 1;
            if (!preferences.ContainsKey(context))
                preferences[context] = new HashMap();
            preferences[context][EXCEPTION_COUNT_KEY] = count;
        }
    }

    [JavaClass("com/appsflyer/internal/PartnerData")]
    public class PartnerData
    {
        const string KEY = "partner_data";
        readonly HashMap partners = new HashMap();

        [JavaMember("()V")]
        public PartnerData() { }

        [JavaMember("add.(Ljava/util/Map;)V")]
        void Add(IDictionary data)
        {
            foreach (DictionaryEntry entry in data)
                partners[entry.Key] = entry.Value;
        }

        [JavaMember("set.(Ljava/lang/String;Ljava/util/Map;)V")]
        void Set(string partnerId, IDictionary data) => partners[partnerId] = data;

        [JavaMember("toString.()Ljava/lang/String;")]
        public override string ToString() => "{" + KEY + "=" + partners + "}";
    }

    [JavaClass("com/appsflyer/internal/referrer/Referrer")]
    public abstract class Referrer
    {
        protected HashMap map = new HashMap();

        [JavaMember("start.(Landroid/content/Context;)V")]
        public abstract void Start(object context);

        [JavaMember("toString.()Ljava/lang/String;")]
        public override string ToString() => map.ToString();
    }

    [JavaClass("com/appsflyer/internal/referrer/GoogleReferrer")]
    public class GoogleReferrer : Referrer
    {
        [JavaMember("oldMap.Ljava/util/Map;")]
        public IDictionary oldMap;
        readonly object runnable;

        [JavaMember("(Ljava/lang/Runnable;)V")]
        public GoogleReferrer(object runnable) { this.runnable = runnable; }

        public override void Start(object context)
        {
            var referrer = Emulator.Setting("INSTALL_REFERRER");
            oldMap = map;
            map = new HashMap { ["source"] = "google", ["type"] = "store", ["response"] = referrer == null ? "FEATURE_NOT_SUPPORTED" : "OK" };
            if (referrer != null)
                map["referrer"] = referrer;
            if (runnable != null)
                JavaVM.Call(runnable, "run.()V", new object[0]);
        }
    }

    [JavaClass("com/appsflyer/internal/referrer/ContentProviderReferrer")]
    public abstract class ContentProviderReferrer : Referrer { }

    [JavaClass("com/appsflyer/internal/referrer/HuaweiReferrer")]
    public class HuaweiReferrer : ContentProviderReferrer
    {
        [JavaMember("()V")]
        public HuaweiReferrer() { }

        public override void Start(object context) =>
            map = new HashMap { ["source"] = "huawei", ["type"] = "store", ["response"] = "FEATURE_NOT_SUPPORTED" };
    }

    [JavaClass("com/appsflyer/internal/referrer/MandatoryFields")]
    public class MandatoryFields : HashMap
    {
        [JavaMember("()V")]
        public MandatoryFields() { }
    }
}
