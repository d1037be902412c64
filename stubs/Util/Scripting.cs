// Replacement of the maker's script bridge (absent here): the JavaScript attributes, CNJsObject that
// converts the page's arguments to an action's types, and CNJsEnvironmentBase that puts its
// [Connect] properties on a web view's window script object.
using System;
using System.Globalization;
using System.Reflection;
using MonoMac.Foundation;
using MonoMac.WebKit;

namespace Util.Scripting.JavaScript
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JsClassAttribute : Attribute
	{
		public JsClassAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class JsPropertyAttribute : Attribute
	{
		public JsPropertyAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	/// <summary>The page calls the method by its selector up to the first ':'.</summary>
	public sealed class JsMethodAttribute : ExportAttribute
	{
		public JsMethodAttribute(string selector) : base(selector) { }
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class JsParameterAttribute : Attribute
	{
		public JsParameterAttribute(string name, Type type) { Name = name; Type = type; }
		public string Name { get; }
		public Type Type { get; }
	}
}

namespace Util.MonoMac.WebKit
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ConnectAttribute : Attribute
	{
		public ConnectAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public abstract class CNJsObject : NSObject
	{
		protected void Call<T>(Action<T> action, NSObject argument)
		{
			action(Convert<T>(argument));
		}

		protected void Call<T1, T2, T3>(Action<T1, T2, T3> action, NSObject argument1, NSObject argument2, NSObject argument3)
		{
			action(Convert<T1>(argument1), Convert<T2>(argument2), Convert<T3>(argument3));
		}

		static T Convert<T>(NSObject value)
		{
			return value == null ? default(T) : (T)System.Convert.ChangeType(value.ToString(), typeof(T), CultureInfo.InvariantCulture);
		}
	}

	public abstract class CNJsEnvironmentBase : CNJsObject
	{
		public void Connect(WebView webView)
		{
			foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var connect = property.GetCustomAttribute<ConnectAttribute>();
				if (connect != null)
				{
					webView.WindowScriptObject.SetValueForKey((NSObject)property.GetValue(this), new NSString(connect.Name));
				}
			}
		}
	}
}
