// Stand-in for MonoMac.Foundation (Cocoa does not exist on these machines): only the members that
// the program calls, as plain .NET objects.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MonoMac.Foundation
{
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; }

		/// <summary>The method of target exported under a selector that matches.</summary>
		internal static MethodInfo Find(object target, Func<string, bool> matches)
		{
			return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.GetCustomAttributes<ExportAttribute>(true).Any(a => matches(a.Selector)));
		}
	}

	public class ActionAttribute : ExportAttribute
	{
		public ActionAttribute(string selector) : base(selector) { }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class OutletAttribute : Attribute { }

	public class NSObject : IDisposable
	{
		public virtual void AwakeFromNib() { }
		public void Dispose() { }
	}

	public class NSCoder : NSObject { }

	public class NSString : NSObject
	{
		readonly string value;
		public NSString(string value) { this.value = value; }
		public static implicit operator NSString(string value) { return value == null ? null : new NSString(value); }
		public override string ToString() { return value; }
	}

	public class NSUrl : NSObject
	{
		public NSUrl(string url) { AbsoluteString = url; }
		public static NSUrl FromFilename(string path)
		{
			path = System.IO.Path.GetFullPath(path);
			return new NSUrl("file://" + path) { Path = path };
		}
		public string AbsoluteString { get; }
		public string Path { get; private set; }
		public bool IsFileUrl { get { return Path != null; } }
		public override string ToString() { return AbsoluteString; }
	}

	/// <summary>The output folder stands for the app bundle: Info.plist beside the exe, Resources/ below it.</summary>
	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle();
		readonly Lazy<XElement> info = new Lazy<XElement>(() =>
			XDocument.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Info.plist")).Root.Element("dict"));

		public string ResourcePath { get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

		public NSObject ObjectForInfoDictionary(string key)
		{
			var keyElement = info.Value.Elements("key").FirstOrDefault(e => e.Value == key);
			// Any value comes back as an NSString of its element's text, unlike Cocoa, which
			// returns numbers, booleans and arrays as such.
			return keyElement == null ? null : new NSString(((XElement)keyElement.NextNode).Value);
		}
	}
}
