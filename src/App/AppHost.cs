/*
 * Gives the support wizard its launch reason, product settings and bundle name, and opens URLs
 * through the shared workspace. The settings are read from appSettings on each access and are not
 * cached. A missing key gives null, and IsAttachmentsEnabled throws when its value is missing or
 * is not a boolean.
 */
using System;
using System.Configuration;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Util.Cyan;

namespace App
{
	/// <summary>
	/// The wizard's application: the launch reason from the first argument (Manual when there is
	/// none), the product from App.config's appSettings, the bundle name from Info.plist.
	/// </summary>
	public sealed class AppHost : CyanApplication
	{
		public AppHost(string[] args)
		{
			// Enum.Parse is case-sensitive and throws on a name that is not a member, so a bad
			// first argument stops start-up.
			LaunchReason = args.Length == 0 ? SupportWizardLaunchReason.Manual
				: (SupportWizardLaunchReason)Enum.Parse(typeof(SupportWizardLaunchReason), args[0]);
		}

		public static AppHost Current { get { return (AppHost)Application; } }

		public SupportWizardLaunchReason LaunchReason { get; }
		public string ProductName { get { return ConfigurationManager.AppSettings["ProductName"]; } }
		public string ProductCode { get { return ConfigurationManager.AppSettings["ProductCode"]; } }
		public bool IsAttachmentsEnabled { get { return bool.Parse(ConfigurationManager.AppSettings["AttachmentsEnabled"]); } }
		public Product ProductInfo { get; } = new Product();

		public string GetAvailableInfo()
		{
			return ConfigurationManager.AppSettings["AvailableInfo"];
		}

		public void OpenUriInWebBrowser(string uri)
		{
			NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(uri));
		}

		public sealed class Product
		{
			public Bundle AppInfo { get; } = new Bundle();
		}

		public sealed class Bundle
		{
			public string Name { get { return NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleName").ToString(); } }
		}
	}
}
