/*
 * Initializes Cocoa, builds the host, shows the support window, then runs the event loop.
 */
using MonoMac.AppKit;
using App.Windows;

namespace App
{
	static class MainClass
	{
		static int Main(string[] args)
		{
			NSApplication.Init();
			new AppHost(args);
			var controller = new SupportWindowController();
			controller.Window.MakeKeyAndOrderFront(controller);
			return NSApplication.Main(args);
		}
	}
}
