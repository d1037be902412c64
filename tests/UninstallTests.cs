/*
 * Starts the wizard with the Uninstall reason, which shows a web view, and sends it script calls
 * as js lines. The tests check the page it loads, the requests the Wizard's proxy records, the
 * statistics log and the exit code.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The uninstall page and its script calls (`js` lines).</summary>
	public class UninstallTests
	{
		[Theory]
		[InlineData("ForcedUninstallWebViewUri=http://pages.example/forced", "", "http://pages.example/forced")]
		[InlineData("UninstallWindowInfoUri=http://info.example/uninstall", "{\"Url\": \"http://pages.example/fetched\"}", "http://pages.example/fetched")]
		[InlineData("UninstallWindowInfoUri=http://info.example/uninstall", "not json", "/Resources/3775/3782")]
		public void Page_ComesFromTheForcedSettingTheFetchedInfoOrTheBundle(string setting, string answer, string page)
		{
			// Answer is what the proxy returns for every request, including the page info fetched
			// from the info address.
			using (var wizard = new Wizard(setting) { Answer = answer }.Run("Uninstall", "js app.closeAndRestore()"))
			{
				var lines = wizard.Screen.Split('\n');
				// The third line is blank, so the screen holds only the view and the web view.
				Assert.Equal(new[] { "== Uninstall ==", "1 NSView", "" }, new[] { lines[0], lines[1], lines[3] });
				Assert.StartsWith("2 WebView: ", lines[2]);
				Assert.EndsWith(page, lines[2]);
				// Every case also records an Event statistic sent over HTTPS, seen through the
				// proxy's tunnel.
				Assert.Contains(wizard.Requests, r => r.StartsWith("GET https://stats.example:443/scripts/request.php?a=save_statistic_ex&version=1.0&type=Void&event=Example+App&action=Event&serial="));
			}
		}

		[Theory]
		[InlineData("js app.closeAndRemove()", 0)]
		[InlineData("js app.closeAndRestore()", 200)]
		public void CloseCalls_EndWithTheirCodes(string line, int code)
		{
			using (var wizard = new Wizard().Run("Uninstall", line))
			{
				Assert.Equal(code, wizard.ExitCode);
			}
		}

		[Fact]
		public void SubmitUninstallForm_SendsTheDetailedReportBeforeTheEnd()
		{
			// The ampersands in the product name and the arguments show that each value is escaped
			// as %26 in the query string while the log keeps it unchanged.
			using (var wizard = new Wizard("ProductName=Tom & Jerry").Run("Uninstall", "js app.submitUninnstallForm(\"too slow\",\"me & you\",\"1,3\")", "js app.closeAndRemove()"))
			{
				Assert.Contains("statistics: ReportSend Tom & Jerry UserTextInput=me & you Attachment=too slow Error=1,3", wizard.Log);
				var report = wizard.Requests.Single(r => r.Contains("action=SucresFeedback"));
				// The arguments appear in the log as Attachment, UserTextInput and Error and in
				// the request as attr_file, attr_email and attr_comment; the serial must be
				// lowercase hexadecimal.
				Assert.Matches(@"^GET https://stats.example:443/scripts/request.php\?a=save_statistic_ex&version=1.0&type=Void&event=Tom\+%26\+Jerry&action=SucresFeedback&serial=[0-9a-f]+&attr_file=too\+slow&attr_comment=1%2c3&device_id=3927&attr_email=me\+%26\+you HTTP/1.1$", report);
			}
		}

		[Theory]
		[InlineData("3", "= 3")]
		[InlineData("0", "= null")]
		[InlineData("three", "= null")]
		public void GetIssues_GivesTheAvailableCountOrNull(string availableInfo, string shown)
		{
			using (var wizard = new Wizard("AvailableInfo=" + availableInfo).Run("Uninstall", "js app.getIssues()"))
			{
				Assert.Contains("\n" + shown + "\n", wizard.Screen);
			}
		}

		[Fact]
		public void LoadRequestAndOpenUri_GoToThePageAndTheBrowser()
		{
			using (var wizard = new Wizard().Run("Uninstall", "js app.loadRequest(\"http://pages.example/next\")", "js app.openUriInWebBrowser(\"http://pages.example/help\")"))
			{
				Assert.Contains("[open url] http://pages.example/help", wizard.Screen);
				// loadRequest changes the web view's address, while openUriInWebBrowser only
				// reports the address as opened outside the window.
				Assert.EndsWith("2 WebView: http://pages.example/next\n", wizard.LastScreen);
			}
		}
	}
}
