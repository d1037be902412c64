// Stand-in for the MonoMac.AppKit windows and views (Cocoa does not exist on these machines): plain
// objects holding what the program sets, with no drawing; the console screen lists them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
	[Flags]
	public enum NSViewResizingMask { MinXMargin = 1, MaxYMargin = 32 }

	public class NSWindow : NSObject
	{
		internal static readonly List<NSWindow> Windows = new List<NSWindow>();

		public NSWindow() { Windows.Add(this); }
		public NSWindow(NSCoder coder) : this() { }

		public string Title { get; set; }
		public NSView ContentView { get; set; }
		public bool IsVisible { get; private set; }
		public event EventHandler WillClose;

		public void MakeKeyAndOrderFront(NSObject sender) { IsVisible = true; }
		public void OrderOut(NSObject sender) { IsVisible = false; }

		/// <summary>The window's close button: the window closes and WillClose is raised.</summary>
		public void PerformClose(NSObject sender)
		{
			// This always hides the window and raises WillClose, unlike Cocoa's performClose,
			// which first asks the delegate's windowShouldClose and can be refused.
			IsVisible = false;
			WillClose?.Invoke(this, EventArgs.Empty);
		}
	}

	public class NSView : NSObject
	{
		readonly List<NSView> subviews = new List<NSView>();

		public NSView() { }
		public NSView(NSCoder coder) { }
		public NSView(RectangleF frame) { Frame = frame; }

		public RectangleF Frame { get; set; }
		public bool Hidden { get; set; }
		public string ToolTip { get; set; }
		public NSViewResizingMask AutoresizingMask { get; set; }
		public NSView Superview { get; private set; }
		public NSView[] Subviews { get { return subviews.ToArray(); } }

		/// <summary>What the console screen shows of the view.</summary>
		internal virtual string ScreenText { get { return null; } }

		public void AddSubview(NSView view)
		{
			view.RemoveFromSuperview();
			subviews.Add(view);
			view.Superview = this;
		}

		public void RemoveFromSuperview()
		{
			Superview?.subviews.Remove(this);
			Superview = null;
		}

		public void SetFrameOrigin(PointF origin) { Frame = new RectangleF(origin, Frame.Size); }
		public void SetFrameSize(SizeF size) { Frame = new RectangleF(Frame.Location, size); }
	}

	public class NSControl : NSView
	{
		public bool Enabled { get; set; } = true;
		public string StringValue { get; set; } = string.Empty;
		internal NSObject Target { get; set; }
		internal string Action { get; set; }
		public event EventHandler Activated;

		/// <summary>Sends the nib action to its target, then raises Activated.</summary>
		public void PerformClick()
		{
			// With no target nothing is sent, unlike Cocoa, which passes a nil-target action along
			// the responder chain.
			if (Target != null && Action != null)
			{
				ExportAttribute.Find(Target, selector => selector == Action).Invoke(Target, new object[] { this });
			}
			Activated?.Invoke(this, EventArgs.Empty);
		}
	}

	public class NSTextField : NSControl
	{
		internal override string ScreenText { get { return StringValue; } }
	}

	public class NSButton : NSControl
	{
		public string Title { get; set; } = string.Empty;
		public NSImage Image { get; set; }
		internal override string ScreenText { get { return Title.Length > 0 || Image == null ? Title : Image.Name; } }
	}

	public class NSTextView : NSView
	{
		public string Value { get; set; } = string.Empty;
		internal override string ScreenText { get { return Value; } }
	}

	public class NSScrollView : NSView { }

	public class NSImageView : NSView
	{
		public NSImage Image { get; set; }
		internal override string ScreenText { get { return Image?.Name; } }
	}

	public class NSProgressIndicator : NSView
	{
		/// <summary>
		/// Both do nothing here, while Cocoa animates the indicator.
		/// </summary>
		public void StartAnimation(NSObject sender) { }
		public void StopAnimation(NSObject sender) { }
	}

	public class NSImage : NSObject
	{
		public NSImage(string fileName)
		{
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(fileName);
			}
			Name = Path.GetFileName(fileName);
		}

		public string Name { get; }
	}
}
