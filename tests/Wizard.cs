using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Tests
{
	/// <summary>
	/// Runs the built program as a user does: from a copy of its output folder with the given
	/// appSettings, the input typed on its console, and http_proxy pointed at a listener on this
	/// machine that records each request line and answers with Answer. An HTTPS request comes
	/// through a tunnel that the listener ends with a certificate for stats.example, which the
	/// program trusts from the user store in Folder (XDG_CONFIG_HOME); it is recorded with the
	/// tunnel's address.
	/// </summary>
	sealed class Wizard : IDisposable
	{
		static readonly X509Certificate2 Certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stats.example.pfx"), "");
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Requests = new List<string>();
		public string Answer = "ok";
		public int ExitCode;
		public string Screen;
		public string Log;

		public Wizard(params string[] settings)
		{
			var bin = AppDomain.CurrentDomain.BaseDirectory;
			foreach (var file in new[] { "SupportWizard.exe", "Stubs.dll", "Info.plist" }
				.Concat(Directory.GetFiles(Path.Combine(bin, "Resources")).Select(f => Path.Combine("Resources", Path.GetFileName(f)))))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Folder, file)));
				File.Copy(Path.Combine(bin, file), Path.Combine(Folder, file));
			}
			var config = XDocument.Load(Path.Combine(bin, "SupportWizard.exe.config"));
			config.Descendants("specifiedPickupDirectory").Single().SetAttributeValue("pickupDirectoryLocation", MailFolder);
			foreach (var setting in settings.Select(s => s.Split(new[] { '=' }, 2)))
			{
				config.Descendants("add").Where(a => (string)a.Attribute("key") == setting[0]).Remove();
				config.Descendants("appSettings").Single().Add(new XElement("add", new XAttribute("key", setting[0]), new XAttribute("value", setting[1])));
			}
			config.Save(Path.Combine(Folder, "SupportWizard.exe.config"));
			// Mono finds a trusted certificate by OpenSSL's hash of its subject, 12632659 for CN=stats.example.
			var trust = Directory.CreateDirectory(Path.Combine(Folder, ".mono", "new-certs", "Trust")).FullName;
			File.WriteAllText(Path.Combine(trust, "12632659.0"), "-----BEGIN CERTIFICATE-----\n"
				+ Convert.ToBase64String(Certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
			listener.Start();
			_ = Serve();
		}

		public string MailFolder { get { return Path.Combine(Folder, "mail"); } }
		public string Address { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }
		public string[] Mails { get { return Directory.Exists(MailFolder) ? Directory.GetFiles(MailFolder).Select(File.ReadAllText).ToArray() : new string[0]; } }

		/// <summary>The screen printed last, before the end of input.</summary>
		public string LastScreen { get { return Screen.Substring(Screen.LastIndexOf("== ", StringComparison.Ordinal)); } }

		public Wizard Run(string reason, params string[] lines)
		{
			var start = new ProcessStartInfo("mono", "SupportWizard.exe " + reason)
			{
				WorkingDirectory = Folder, UseShellExecute = false,
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			start.EnvironmentVariables["http_proxy"] = Address;
			start.EnvironmentVariables["XDG_CONFIG_HOME"] = Folder;
			start.EnvironmentVariables.Remove("no_proxy");
			using (var process = Process.Start(start))
			{
				var output = process.StandardOutput.ReadToEndAsync();
				var error = process.StandardError.ReadToEndAsync();
				process.StandardInput.Write(string.Concat(lines.Select(line => line + "\n")));
				process.StandardInput.Close();
				if (!process.WaitForExit(60000))
				{
					process.Kill();
				}
				Screen = output.Result;
				Log = error.Result;
				ExitCode = process.ExitCode;
			}
			return this;
		}

		async Task Serve()
		{
			while (true)
			{
				using (var client = await listener.AcceptTcpClientAsync())
				{
					Stream stream = client.GetStream();
					var request = await ReadHead(stream);
					if (request.StartsWith("CONNECT "))
					{
						var established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
						await stream.WriteAsync(established, 0, established.Length);
						var tls = new SslStream(stream);
						await tls.AuthenticateAsServerAsync(Certificate);
						stream = tls;
						request = (await ReadHead(stream)).Replace(" /", " https://" + request.Split(' ')[1] + "/");
					}
					lock (Requests)
					{
						Requests.Add(request);
					}
					var body = Encoding.UTF8.GetBytes(Answer);
					var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					await stream.WriteAsync(head, 0, head.Length);
					await stream.WriteAsync(body, 0, body.Length);
				}
			}
		}

		/// <summary>The request line; the headers after it are read and dropped.</summary>
		static async Task<string> ReadHead(Stream stream)
		{
			var reader = new StreamReader(stream);
			var request = await reader.ReadLineAsync();
			while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
			{
			}
			return request;
		}

		public void Dispose()
		{
			listener.Stop();
			Directory.Delete(Folder, true);
		}
	}
}
