/*
 * Fetches the uninstall page's description on a thread-pool thread through Task.Run, passing a
 * limit of 15, then decodes the text as UTF-8 JSON. Any download or parse exception surfaces to
 * the awaiting caller.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using SupportWizard.JsApi;

namespace App.Windows
{
	public partial class SupportWindowController
	{
		/// <summary>Reads the uninstall page's address, {"Url": "..."}, from uninstallWindowInfoUri.</summary>
		private async Task<WebViewInfo> FetchWebViewInfoAsync()
		{
			var json = await Task.Run(() => Util.Net.Web.HttpGet(uninstallWindowInfoUri, 15));
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
			{
				return (WebViewInfo)new DataContractJsonSerializer(typeof(WebViewInfo)).ReadObject(stream);
			}
		}
	}
}
