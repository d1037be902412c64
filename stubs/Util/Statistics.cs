// Replacement of the maker's Util.Statistics (absent here): its server can't be had, so each event,
// with its parameter pairs, is one log line; the log upload is a plain stand-in, a log line too.
using System;
using System.Text;
using Util.IO;

namespace Util.Statistics
{
	public enum EventKey { SupportWizardLaunch, AppTypeOpen, ReportSend, ReportUploadFiles }

	public enum EventParameter { FileName, Reason, UserTextInput, Attachment, Error, AttachFileButtonClick, SendButtonClick, ExitButtonClick }

	public enum StatisticType { Void }

	public sealed class AppStatistics
	{
		public void Append(EventKey key, string name, params object[] parameterPairs)
		{
			var line = new StringBuilder("statistics: " + key + " " + name);
			for (var i = 0; i + 1 < parameterPairs.Length; i += 2)
			{
				line.Append(" " + parameterPairs[i] + "=" + parameterPairs[i + 1]);
			}
			Log.Info(line.ToString());
		}

		public void AppendException(Exception exception, string message)
		{
			AppendException(exception.GetType().Name + ": " + exception.Message, message);
		}

		public void AppendException(string exception, string message)
		{
			Log.Info("statistics: exception " + exception + (message == null ? "" : " (" + message + ")"));
		}
	}
}

namespace Util.Statistics.LogsSending
{
	public static class ShellLogSender
	{
		public static void SendLogsViaShell()
		{
			Log.Info("logs sent via shell (stand-in: the log upload server can't be had here)");
		}
	}
}
