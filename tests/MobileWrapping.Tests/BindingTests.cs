/*
 * Checks the bound Java classes under Com.Appsflyer.Internal directly, without the device base
 * class, so there is no fresh data folder or captured output here. The tests cover a
 * per-application counter, the map built by PartnerData, and referrer objects. A referrer's Start
 * fills a map, runs the given runnable, and keeps its earlier result in OldMap. Some Java objects
 * are made through JNI and wrapped, to check the binding types and map identity.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Appsflyer.Internal;
using Com.Appsflyer.Internal.Referrer;
using Xunit;

namespace MobileWrapping.Tests
{
    public class BindingTests
    {
        readonly Android.App.Application application = new Android.App.Application();

        [Fact]
        public void ExlyticsCountsForItsApplication()
        {
            // The counter belongs to the application it was given. Two increments read 2, and a
            // new Application reads 0.
            Exlytics.SetContext(application);
            Exlytics.Increment();
            Exlytics.Increment();
            Assert.Equal(2, Exlytics.Get());
            Exlytics.SetContext(new Android.App.Application());
            Assert.Equal(0, Exlytics.Get());
        }

        [Fact]
        public void PartnerDataKeepsWhatAddAndSetGive()
        {
            var partnerData = new PartnerData();
            partnerData.Add(new Dictionary<string, Java.Lang.Object> { ["partner_a"] = new Java.Lang.String("a-1") });
            partnerData.Set("partner_b", new Dictionary<string, Java.Lang.Object> { ["level"] = new Java.Lang.String("4") });
            // Add merges partner entries at the top level, while Set nests the given map under its
            // key. Both end up under partner_data.
            Assert.Equal("{partner_data={partner_a=a-1, partner_b={level=4}}}", partnerData.ToString());
        }

        [Fact]
        public void GoogleReferrerStartFillsItsMapRunsItsRunnableAndKeepsTheOldMap()
        {
            // The first Start sees INSTALL_REFERRER and records an OK response with it as Rfr. The
            // second, with the variable cleared, records feature-not-supported. OldMap still holds
            // the first result, and the runnable ran once for each Start, giving 2.
            Environment.SetEnvironmentVariable("INSTALL_REFERRER", "utm_source=google-play");
            var runs = 0;
            var google = new GoogleReferrer(new Java.Lang.Runnable(() => runs++));
            google.Start(application);
            Environment.SetEnvironmentVariable("INSTALL_REFERRER", null);
            google.Start(application);

            Assert.Equal(2, runs);
            Assert.Equal(Payload.ResponseOk, google.OldMap[Payload.Response]);
            Assert.Equal("utm_source=google-play", google.OldMap[Payload.Rfr]);
            Assert.Contains(Payload.Response + "=" + Payload.ResponseFeatureNotSupported, google.ToString());
            // OldMap has a setter that replaces the whole map.
            google.OldMap = new Dictionary<string, string> { [Payload.Source] = Payload.SourceGoogle };
            Assert.Equal(Payload.SourceGoogle, google.OldMap[Payload.Source]);
        }

        [Fact]
        public void ContentProviderReferrerStartsThroughItsInvoker()
        {
            // A Java object of the named class is made through JNI and wrapped as the abstract
            // ContentProviderReferrer. The binding returns its Invoker type, and Start records
            // that class's source in the result.
            var referrer = Java.Lang.Object.GetObject<ContentProviderReferrer>(
                JNIEnv.CreateInstance("com/appsflyer/internal/referrer/HuaweiReferrer", "()V"), JniHandleOwnership.TransferLocalRef);
            referrer.Start(application);
            Assert.Equal("ContentProviderReferrerInvoker", referrer.GetType().Name);
            Assert.Contains(Payload.Source + "=" + Payload.SourceHuawei, referrer.ToString());
        }

        [Fact]
        public void MandatoryFieldsIsHandedOnAsTheSameJavaMap()
        {
            // The Java map behind MandatoryFields is wrapped without taking ownership of its
            // handle. Assigning it to OldMap and reading it back must give the same wrapper, so a
            // write through fields shows through OldMap.
            var fields = JavaDictionary.FromJniHandle(new MandatoryFields().Handle, JniHandleOwnership.DoNotTransfer);
            fields[Payload.Type] = Payload.TypeStore;
            // A null runnable is accepted when Start is never called.
            var google = new GoogleReferrer(null);
            google.OldMap = fields;
            Assert.Same(fields, google.OldMap);
            Assert.Equal(Payload.TypeStore, google.OldMap[Payload.Type]);
        }
    }
}
