// Calls each class of the binding, on the stand-in Java side, and prints what comes back.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Appsflyer.Internal;
using Com.Appsflyer.Internal.Referrer;

// One Application instance is the context for every call below.
var application = new Android.App.Application();

Exlytics.SetContext(application);
Console.WriteLine("Exlytics.Get(): " + Exlytics.Get());
Exlytics.Increment();
Exlytics.Increment();
Console.WriteLine("Exlytics.Get() after two Increment calls: " + Exlytics.Get());

var partnerData = new PartnerData();
// Map values must be Java objects, so each string is wrapped in Java.Lang.String.
partnerData.Add(new Dictionary<string, Java.Lang.Object> { ["partner_a"] = new Java.Lang.String("a-1") });
partnerData.Set("partner_b", new Dictionary<string, Java.Lang.Object> { ["level"] = new Java.Lang.String("4") });
Console.WriteLine("PartnerData after Add and Set: " + partnerData);

// The Runnable wraps a C# lambda, so the Java side can call back into managed code.
var google = new GoogleReferrer(new Java.Lang.Runnable(() => Console.WriteLine("GoogleReferrer ran its Runnable")));
google.Start(application);
Console.WriteLine("GoogleReferrer after Start: " + google);
google.Start(application);
Console.WriteLine("OldMap, the map before the last Start, has " + Payload.Response + " = " + google.OldMap[Payload.Response]);
google.OldMap = new Dictionary<string, string> { [Payload.Source] = Payload.SourceGoogle };
Console.WriteLine("OldMap set and read back: " + google.OldMap);

// Creates the Java object through its no-argument constructor and wraps it; TransferLocalRef hands
// the local JNI reference to the wrapper, which then owns it.
var huawei = Java.Lang.Object.GetObject<ContentProviderReferrer>(
    JNIEnv.CreateInstance("com/appsflyer/internal/referrer/HuaweiReferrer", "()V"), JniHandleOwnership.TransferLocalRef);
huawei.Start(application);
Console.WriteLine(huawei.GetType().Name + " started: " + huawei);

var mandatoryFields = new MandatoryFields();
// DoNotTransfer leaves the handle with mandatoryFields; the dictionary is a view on that same Java
// object, so the write below lands in it.
var fields = JavaDictionary.FromJniHandle(mandatoryFields.Handle, JniHandleOwnership.DoNotTransfer);
fields[Payload.Type] = Payload.TypeStore;
google.OldMap = fields;
Console.WriteLine("MandatoryFields handed on as oldMap: " + google.OldMap.GetType().Name + " " + google.OldMap);
