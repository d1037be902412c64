// Replacement of the maker's Util.Net (absent here): a real HTTP GET, and feedback sent as one mail
// through SmtpClient as App.config's system.net/mailSettings say.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Threading.Tasks;
using Util.IO;

namespace Util.Net
{
	public static class Web
	{
		/// <summary>The body of the answer to a GET of url, within timeoutSeconds.</summary>
		public static string HttpGet(string url, int timeoutSeconds)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			request.Timeout = request.ReadWriteTimeout = timeoutSeconds * 1000;
			using (var response = request.GetResponse())
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}

	public sealed class FeedbackManager
	{
		readonly string appName;
		readonly string productName;

		public FeedbackManager(string appName, string productName)
		{
			this.appName = appName;
			this.productName = productName;
		}

		/// <summary>
		/// Sends one mail to the mailSettings' from address, each file attached (a folder by the files
		/// below it); true when sent, false (and a log line) when not.
		/// </summary>
		public Task<bool> ProcessUserFeedbackAsync(string name, string email, string description,
			string additionalInformation, IEnumerable<string> files)
		{
			return Task.Run(() =>
			{
				try
				{
					var settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
					var body = "Name: " + name + "\nE-mail: " + email + "\n\n" + description + "\n\n" + additionalInformation;
					using (var message = new MailMessage(settings.From, settings.From, appName + " (" + productName + "): " + name, body))
					using (var client = new SmtpClient { DeliveryMethod = settings.DeliveryMethod })
					{
						foreach (var path in files ?? Enumerable.Empty<string>())
						{
							foreach (var file in Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : new[] { path })
							{
								message.Attachments.Add(new Attachment(file));
							}
						}
						if (client.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
						{
							client.PickupDirectoryLocation = Directory.CreateDirectory(settings.SpecifiedPickupDirectory.PickupDirectoryLocation).FullName;
						}
						client.Send(message);
					}
					return true;
				}
				catch (Exception e)
				{
					Log.Warn("Feedback was not sent.", e);
					return false;
				}
			});
		}
	}
}
