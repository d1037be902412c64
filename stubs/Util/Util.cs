// Replacement of the maker's Util library (absent here): argument checks, e-mail check, the serial
// and its encoding, and posting to a synchronization context.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Util
{
	public static class Check
	{
		public static T ArgumentNotNull<T>(T value, string name) where T : class
		{
			if (value == null)
			{
				throw new ArgumentNullException(name);
			}
			return value;
		}

		public static string ArgumentNotEmpty(string value, string name)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("The value is empty.", name);
			}
			return value;
		}
	}

	public static class ExtensionMethods
	{
		public static bool IsEmailCorrect(this string email)
		{
			return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
		}
	}

	public static class Crypt
	{
		/// <summary>The serial as hexadecimal UTF-8, so that it travels in a query string as it is.</summary>
		public static string EncodeSerial(string serial)
		{
			return string.Concat(Encoding.UTF8.GetBytes(serial).Select(b => b.ToString("x2")));
		}
	}

	/// <summary>Stand-in for the device: the serial number is this machine's id.</summary>
	public static class IOKit
	{
		public static string SerialNumber
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}
}

namespace Util.Threading
{
	public static class Extensions
	{
		public static void Post(this SynchronizationContext context, Action action)
		{
			context.Post(state => action(), null);
		}
	}
}
