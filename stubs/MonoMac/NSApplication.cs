// Stand-in for MonoMac.AppKit.NSApplication (Cocoa does not exist on these machines): a console run
// loop. It runs posted work first, and reads the next input line only when nothing is posted and no
// async void operation is pending, printing the screen before each read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MonoMac.Foundation;
using MonoMac.WebKit;

namespace MonoMac.AppKit
{
	public enum NSApplicationActivationPolicy { Regular, Accessory, Prohibited }

	public class NSApplication : NSObject
	{
		static readonly MainLoopContext Loop = new MainLoopContext();
		static List<NSView> screen = new List<NSView>();
		bool stopped;
		int exitCode = 1;

		public static NSApplication SharedApplication { get; } = new NSApplication();
		public NSApplicationActivationPolicy ActivationPolicy { get; set; }

		public static void Init()
		{
			SynchronizationContext.SetSynchronizationContext(Loop);
		}

		/// <summary>
		/// Runs until Stop or the end of input, then ends the process with the code given to Stop, else
		/// 1, as Cocoa's terminate does: a return can leave Mono waiting up to a minute at exit for a
		/// thread pool worker after an HTTP request.
		/// </summary>
		public static int Main(string[] args)
		{
			var application = SharedApplication;
			while (!application.stopped)
			{
				var work = Loop.Next();
				if (work != null)
				{
					work();
					continue;
				}
				PrintScreen();
				var line = Console.ReadLine();
				if (line == null)
				{
					break;
				}
				Handle(line.Trim());
			}
			Environment.Exit(application.exitCode);
			return application.exitCode;
		}

		public void Stop(int code)
		{
			exitCode = code;
			stopped = true;
		}

		static void PrintScreen()
		{
			screen = new List<NSView>();
			foreach (var window in NSWindow.Windows.Where(w => w.IsVisible))
			{
				Console.WriteLine("== " + window.Title + " ==");
				Print(window.ContentView);
			}
		}

		static void Print(NSView view)
		{
			if (view == null || view.Hidden)
			{
				return;
			}
			screen.Add(view);
			var text = view.ScreenText;
			var control = view as NSControl;
			Console.WriteLine(screen.Count + " " + view.GetType().Name + (text == null ? "" : ": " + text) +
				(control != null && !control.Enabled ? " (disabled)" : ""));
			foreach (var subview in view.Subviews)
			{
				Print(subview);
			}
		}

		static void Handle(string line)
		{
			var words = line.Split(new[] { ' ' }, 3);
			int number;
			var view = words.Length > 1 && int.TryParse(words[1], out number) && number > 0 && number <= screen.Count
				? screen[number - 1] : null;
			switch (words[0])
			{
				case "click" when view is NSControl control && control.Enabled:
					control.PerformClick();
					return;
				case "type" when view is NSTextField field:
					field.StringValue = words.Length > 2 ? words[2] : string.Empty;
					return;
				case "type" when view is NSTextView textView:
					textView.Value = words.Length > 2 ? words[2] : string.Empty;
					return;
				case "close" when NSWindow.Windows.Any(w => w.IsVisible):
					NSWindow.Windows.Last(w => w.IsVisible).PerformClose(null);
					return;
				case "js" when screen.OfType<WebView>().Any():
					screen.OfType<WebView>().First().Evaluate(line.Substring(2).Trim());
					return;
			}
			Console.WriteLine("not done: " + line);
		}

		/// <summary>Reads an answer for a sheet; null at the end of input.</summary>
		internal static string ReadLine(string prompt)
		{
			Console.WriteLine(prompt);
			return Console.ReadLine()?.Trim();
		}

		sealed class MainLoopContext : SynchronizationContext
		{
			readonly Queue<Action> posted = new Queue<Action>();
			int pending;

			public override void Post(SendOrPostCallback callback, object state)
			{
				lock (posted)
				{
					posted.Enqueue(() => callback(state));
					Monitor.PulseAll(posted);
				}
			}

			public override void OperationStarted()
			{
				lock (posted) pending++;
			}

			public override void OperationCompleted()
			{
				lock (posted)
				{
					pending--;
					Monitor.PulseAll(posted);
				}
			}

			/// <summary>The next posted work, waiting for it while operations are pending; null when idle.</summary>
			internal Action Next()
			{
				lock (posted)
				{
					while (posted.Count == 0 && pending > 0)
					{
						Monitor.Wait(posted);
					}
					return posted.Count > 0 ? posted.Dequeue() : null;
				}
			}
		}
	}
}
