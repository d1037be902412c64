// Replacement of the maker's Util.IO (absent here): a log line a message on standard error, and the
// size of a folder.
using System;
using System.IO;
using System.Linq;

namespace Util.IO
{
	public static class Log
	{
		public static void Trace(string message) { Write("TRACE", message, null); }
		public static void Info(string message) { Write("INFO", message, null); }
		public static void Warn(string message, Exception exception) { Write("WARN", message, exception); }

		static void Write(string level, string message, Exception exception)
		{
			Console.Error.WriteLine(level + " " + message + (exception == null ? "" : " (" + exception.GetType().Name + ": " + exception.Message + ")"));
		}
	}

	public static class Extensions
	{
		/// <summary>The length of all the files below the directory.</summary>
		public static long GetTotalSize(this DirectoryInfo directory)
		{
			return directory.GetFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
		}
	}
}
