/*
 * Bridges page script to the host through an object published to script as JsApplication. Its
 * methods send window closing, uninstall feedback and messages to the IWizardController, and the
 * issue count and browser opening to the AppHost; both are supplied at construction. Script
 * arguments arrive as NSObject and are passed on through the base Call helper, with the target
 * types set by its generic arguments.
 */
using System;
using Util;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using MonoMac.Foundation;
using SupportWizard.JsApi;

namespace App.Windows
{
	[JsClass("JsApplication")]
	internal sealed class ApplicationScript : CNJsObject 
	{
		/// <summary>
		/// Close code used by closeAndRestore; closeAndRemove passes 0 instead, so the controller
		/// receives two distinct results.
		/// </summary>
		const int RestoreResult = 200;

		readonly AppHost appHost;
		readonly IWizardController controller;
		
		public ApplicationScript(AppHost application, IWizardController navigation) 
		{
			Check.ArgumentNotNull(application, "application");
			Check.ArgumentNotNull(navigation, "navigation");
			appHost = application;
			controller = navigation;
		}

		[JsMethod("closeAndRemove")]
		void CloseAndRemove() 
		{
			controller.CloseWindow(0);
		}

		[JsMethod("closeAndRestore")]
		void CloseAndRestore()
		{
			controller.CloseWindow(RestoreResult);
		}

		[JsMethod("submitUninnstallForm:a1:a2:a3")]
		void SubmitUninstallForm([JsParameter("uninstallReason", typeof(string))] NSObject uninstallReason, [JsParameter("userComment", typeof(string))] NSObject userComment, [JsParameter("selectedCheckBoxes", typeof(string))] NSObject selectedCheckBoxes)
		{
			Call<string, string, string>(controller.SubmitUninstallFeedback, uninstallReason, userComment, selectedCheckBoxes);
		}

		[JsMethod("getIssues")]
		NSString GetIssues() 
		{
			var info = appHost.GetAvailableInfo();
			int count;
			// Yields a count string only for a parsable, non-zero value: "05" gives "5", while "0"
			// or "abc" give null.
			if(!Int32.TryParse(info, out count))
			{
				return null;
			}
			return count == 0 ? null : (NSString)count.ToString();
		}

		[JsMethod("loadRequest:a1")]
		void LoadRequest([JsParameter("uri", typeof(NSString))] NSObject uri) 
		{
			// SendMessage is posted to appHost.MainThreadContext instead of running inside this
			// script call; openUriInWebBrowser below calls its target directly.
			Util.Threading.Extensions.Post(appHost.MainThreadContext, delegate
			{
				Call<string>(controller.SendMessage, uri);
			});
		}

		[JsMethod("openUriInWebBrowser:a1")]
		void OpenUriInWebBrowser([JsParameter("uri", typeof(string))] NSObject uri) 
		{
			Call<string>(appHost.OpenUriInWebBrowser, uri);
		}
	}
}
