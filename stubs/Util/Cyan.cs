// Replacement of the maker's Util.Cyan and Util.Diagnostics (absent here): the application base and
// the [ExternalField] statics that App.config's appSettings set at start.
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using MonoMac.AppKit;
using Util.Diagnostics;
using Util.Statistics;

namespace Util.Cyan
{
	public enum SupportWizardLaunchReason { Manual, Crash, Uninstall, SilentUninstall, Feedback }

	public abstract class CyanApplication
	{
		/// <summary>Made on the main thread after NSApplication.Init, whose context it keeps.</summary>
		protected CyanApplication()
		{
			Application = this;
			MainThreadContext = SynchronizationContext.Current;
			StatisticsController = new AppStatistics();
			ExternalFieldAttribute.Apply(GetType().Assembly);
		}

		public static CyanApplication Application { get; private set; }
		public SynchronizationContext MainThreadContext { get; }
		public AppStatistics StatisticsController { get; }

		/// <summary>Ends the run loop; its Main returns exitCode.</summary>
		public void Close(int exitCode)
		{
			NSApplication.SharedApplication.Stop(exitCode);
		}
	}
}

namespace Util.Diagnostics
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ExternalFieldAttribute : Attribute
	{
		public ExternalFieldAttribute(string name) { Name = name; }
		public string Name { get; }

		/// <summary>Each static field marked with the attribute takes the appSetting of its name when one is set.</summary>
		public static void Apply(Assembly assembly)
		{
			foreach (var field in assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
			{
				var attribute = field.GetCustomAttribute<ExternalFieldAttribute>();
				var value = attribute == null ? null : ConfigurationManager.AppSettings[attribute.Name];
				if (value != null)
				{
					field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
				}
			}
		}
	}
}
