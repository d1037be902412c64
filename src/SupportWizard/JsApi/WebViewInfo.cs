/*
 * Data contract carrying a single URL, serialized under the member name Url.
 */
using System.Runtime.Serialization;

namespace SupportWizard.JsApi
{
	[DataContract]
	public sealed class WebViewInfo
	{
		[DataMember(Name = "Url")]
		public string Url { get; set; }
	}
}
