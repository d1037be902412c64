// Stand-in for MonoMac.AppKit's nib loading and controllers (Cocoa does not exist on these machines):
// Resources/NAME.xib is read in a subset of Interface Builder's XIB 3 format.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MonoMac.Foundation;
using MonoMac.WebKit;

namespace MonoMac.AppKit
{
	public class NSWindowController : NSObject
	{
		readonly string nibName;
		NSWindow window;
		bool loaded;

		public NSWindowController(string windowNibName) { nibName = windowNibName; }

		public NSWindow Window
		{
			get
			{
				if (!loaded)
				{
					loaded = true;
					Nib.Load(nibName, this);
					WindowDidLoad();
				}
				return window;
			}
			set { window = value; }
		}

		public virtual void WindowDidLoad() { }
	}

	public class NSViewController : NSObject
	{
		readonly string nibName;
		NSView view;
		bool loaded;

		/// <summary>
		/// The handle is ignored, unlike MonoMac, where it wraps an existing native controller.
		/// </summary>
		public NSViewController(IntPtr handle) { }
		public NSViewController(NSCoder coder) { }
		/// <summary>
		/// The bundle is ignored and the nib always comes from the main bundle's Resources folder,
		/// unlike Cocoa, which looks in the given bundle.
		/// </summary>
		public NSViewController(string nibName, NSBundle bundle) { this.nibName = nibName; }

		public NSView View
		{
			get
			{
				if (!loaded && nibName != null)
				{
					loaded = true;
					Nib.Load(nibName, this);
				}
				return view;
			}
			set { view = value; }
		}
	}

	static class Nib
	{
		static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>
		{
			["window"] = typeof(NSWindow), ["view"] = typeof(NSView), ["customView"] = typeof(NSView),
			["textField"] = typeof(NSTextField), ["button"] = typeof(NSButton), ["textView"] = typeof(NSTextView),
			["scrollView"] = typeof(NSScrollView), ["imageView"] = typeof(NSImageView),
			["progressIndicator"] = typeof(NSProgressIndicator), ["webView"] = typeof(WebView),
		};

		/// <summary>Makes the nib's objects, connects outlets and actions, then wakes them and the owner.</summary>
		internal static void Load(string name, NSObject owner)
		{
			var document = XDocument.Load(Path.Combine(NSBundle.MainBundle.ResourcePath, name + ".xib"));
			var objects = new Dictionary<string, NSObject> { ["-2"] = owner };
			foreach (var element in document.Root.Element("objects").Elements())
			{
				Make(element, null, objects);
			}
			foreach (var connection in document.Descendants("connections").Elements())
			{
				var source = objects[(string)connection.Parent.Parent.Attribute("id")];
				if (connection.Name == "outlet")
				{
					source.GetType()
						.GetProperty((string)connection.Attribute("property"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase)
						.SetValue(source, objects[(string)connection.Attribute("destination")]);
				}
				else
				{
					((NSControl)source).Target = objects[(string)connection.Attribute("target")];
					((NSControl)source).Action = (string)connection.Attribute("selector");
				}
			}
			foreach (var loaded in objects.Values.Where(o => o != owner))
			{
				loaded.AwakeFromNib();
			}
			owner.AwakeFromNib();
		}

		static void Make(XElement element, NSObject parent, Dictionary<string, NSObject> objects)
		{
			Type type;
			if (!Kinds.TryGetValue(element.Name.LocalName, out type))
			{
				return;
			}
			var customClass = (string)element.Attribute("customClass");
			if (customClass != null)
			{
				// An unregistered custom class throws here, unlike Cocoa, which logs an unknown
				// class and makes the base type.
				type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.First(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == customClass);
			}
			var fromCoder = type.GetConstructor(new[] { typeof(NSCoder) });
			// The coder is empty, and frame, title and hidden are set below, unlike Cocoa, where
			// initWithCoder decodes the archived properties.
			var made = (NSObject)(fromCoder != null ? fromCoder.Invoke(new object[] { new NSCoder() }) : Activator.CreateInstance(type));
			objects[(string)element.Attribute("id")] = made;

			var title = (string)element.Attribute("title");
			var window = made as NSWindow;
			var view = made as NSView;
			if (window != null)
			{
				window.Title = title;
			}
			else
			{
				var frame = element.Elements("rect").FirstOrDefault(r => (string)r.Attribute("key") == "frame");
				if (frame != null)
				{
					view.Frame = new RectangleF((float)frame.Attribute("x"), (float)frame.Attribute("y"),
						(float)frame.Attribute("width"), (float)frame.Attribute("height"));
				}
				view.Hidden = (string)element.Attribute("hidden") == "YES";
				if (title != null && view is NSButton)
				{
					((NSButton)view).Title = title;
				}
				else if (title != null && view is NSTextField)
				{
					((NSTextField)view).StringValue = title;
				}
				if (parent is NSWindow)
				{
					((NSWindow)parent).ContentView = view;
				}
				else
				{
					((NSView)parent)?.AddSubview(view);
				}
			}
			foreach (var child in element.Elements().Concat(element.Elements("subviews").Elements()))
			{
				Make(child, made, objects);
			}
		}
	}
}
