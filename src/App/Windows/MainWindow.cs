/*
 * Window type registered as MainWindow, made from a nib by initWithCoder.
 */
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace App.Windows
{
	[Register("MainWindow")]
	public class MainWindow : NSWindow
	{
		[Export("initWithCoder:")]
		public MainWindow(NSCoder coder) : base(coder)
		{
		}
	}
}
