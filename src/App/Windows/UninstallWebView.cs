using MonoMac.WebKit;

namespace App.Windows
{
	/// <summary>The uninstall page: the controller's script environment on the web view, which shows the given URL.</summary>
	internal sealed class UninstallWebView
	{
		readonly WebView webView;

		public UninstallWebView(WebView webView, SupportWindowController controller)
		{
			this.webView = webView;
			controller.EnvironmentScript.Connect(webView);
		}

		public void SendMessage(string url)
		{
			webView.MainFrameUrl = url;
		}
	}
}
