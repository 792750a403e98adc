/*
 * No-op IFirebaseCrushlytics registered with DependencyService; event and exception reports are
 * accepted and dropped.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: Dependency(typeof(MobileWrapping.FirebaseCrushlytics))]
namespace MobileWrapping
{
	public class FirebaseCrushlytics : IFirebaseCrushlytics
	{
		public FirebaseCrushlytics() { }
		public void SendEvent(string eventId) { }

		public void SendEvent(string eventId, string paramName, string value) { }

		public void SendEvent(string eventId, IDictionary<string, string> parameters) { }

		public void RecordException(Exception e) { }

		/// <summary>
		/// A call passing only an exception binds to the one-argument overload above, since C#
		/// prefers the candidate that needs no default argument.
		/// </summary>
		public void RecordException(Exception e,IDictionary<string, string> dict = null) {}
	}
}
