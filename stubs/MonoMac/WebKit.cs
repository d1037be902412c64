// Stand-in for MonoMac.WebKit (Cocoa does not exist on these machines): a web view that keeps its
// URL and its window script object, and renders nothing. A `js name.method("arg", ...)` line calls
// the object put under name, its method found by the [Export] selector up to the first ':'.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace MonoMac.WebKit
{
	public class WebView : NSView
	{
		public string MainFrameUrl { get; set; }
		public WebScriptObject WindowScriptObject { get; } = new WebScriptObject();
		internal override string ScreenText { get { return MainFrameUrl; } }

		internal void Evaluate(string expression)
		{
			var call = Regex.Match(expression, @"^(\w+)\.(\w+)\((.*)\)$");
			NSObject target = null;
			var method = call.Success && WindowScriptObject.Values.TryGetValue(call.Groups[1].Value, out target)
				? ExportAttribute.Find(target, selector => selector.Split(':')[0] == call.Groups[2].Value) : null;
			if (method == null)
			{
				Console.WriteLine("not done: " + expression);
				return;
			}
			var arguments = Regex.Matches(call.Groups[3].Value, "\"([^\"]*)\"").Cast<Match>()
				.Select(m => (object)new NSString(m.Groups[1].Value)).ToArray();
			var result = method.Invoke(target, arguments);
			if (method.ReturnType != typeof(void))
			{
				Console.WriteLine("= " + (result ?? "null"));
			}
		}
	}

	public class WebScriptObject : NSObject
	{
		internal readonly Dictionary<string, NSObject> Values = new Dictionary<string, NSObject>();

		public void SetValueForKey(NSObject value, NSString key) { Values[key.ToString()] = value; }
	}
}
