// Stand-in for MonoMac.AppKit's alerts, open panel and workspace (Cocoa does not exist on these
// machines): each sheet prints itself and reads its answer from the console.
using System;
using System.Collections.Generic;
using System.Linq;
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
	public enum NSAlertButtonReturn { First = 1000 }

	public enum NSModalResponse { Cancel = 0, OK = 1 }

	public class NSAlert : NSObject
	{
		readonly List<NSButton> buttons = new List<NSButton>();

		public string MessageText { get; set; }
		public NSImage Icon { get; set; }
		public NSButton[] Buttons { get { return buttons.ToArray(); } }

		public NSButton AddButton(string title)
		{
			var button = new NSButton { Title = title };
			buttons.Add(button);
			return button;
		}

		/// <summary>Reads a button's number or title until an enabled one is named; the first at the end of input.</summary>
		public int RunSheetModal(NSWindow window)
		{
			var shown = buttons.Count > 0 ? Buttons : new[] { new NSButton { Title = "OK" } };
			Console.WriteLine("[alert] " + MessageText);
			for (var i = 0; i < shown.Length; i++)
			{
				Console.WriteLine("  " + (i + 1) + " " + shown[i].Title + (shown[i].Enabled ? "" : " (disabled)"));
			}
			while (true)
			{
				var answer = NSApplication.ReadLine("answer with a button:");
				if (answer == null)
				{
					return (int)NSAlertButtonReturn.First;
				}
				var index = Array.FindIndex(shown, b => b.Title == answer || (Array.IndexOf(shown, b) + 1).ToString() == answer);
				if (index >= 0 && shown[index].Enabled)
				{
					return (int)NSAlertButtonReturn.First + index;
				}
				Console.WriteLine("refused: " + answer);
			}
		}
	}

	public class NSOpenPanel : NSWindow
	{
		public bool CanChooseFiles { get; set; }
		public bool CanChooseDirectories { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		public NSUrl[] Urls { get; private set; }

		/// <summary>Reads paths separated by ';'; an empty line or the end of input cancels.</summary>
		public void BeginSheet(NSWindow window, Action<int> onComplete)
		{
			var answer = NSApplication.ReadLine("[open panel] paths separated by ';', empty to cancel:");
			if (string.IsNullOrEmpty(answer))
			{
				onComplete((int)NSModalResponse.Cancel);
				return;
			}
			Urls = answer.Split(';').Select(path => NSUrl.FromFilename(path.Trim())).ToArray();
			onComplete((int)NSModalResponse.OK);
		}
	}

	/// <summary>There is no browser here: OpenUrl prints the URL.</summary>
	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public bool OpenUrl(NSUrl url)
		{
			Console.WriteLine("[open url] " + url);
			return true;
		}
	}
}
