using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileWrapping.Tests
{
    /// <summary>
    /// A fresh device for each test: an empty data folder, the network on, and what the device
    /// prints captured.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        protected readonly StringWriter Screen = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected DeviceTest()
        {
            var data = Path.Combine(Path.GetTempPath(), "device-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("DEVICE_DATA", data);
            Environment.SetEnvironmentVariable("DEVICE_NETWORK", null);
            Environment.SetEnvironmentVariable("STORE_VERSION", null);
            Console.SetOut(Screen);
            Xamarin.Forms.Forms.Init(null, null);
        }

        public void Dispose() => Console.SetOut(console);
    }
}
