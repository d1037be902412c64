// Replacement of the maker's Util.ResourceManagement (absent here). The values of the resource enums
// are read once from Resources/Values.txt, a line `EnumType.Member = value` each; images are
// Resources/MEMBER.png. EncodedStrings stands in for the hidden strings: each comes back as its
// number, and there is no decoder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace Util.ResourceManagement
{
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceStringsAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceImagesAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceFontsAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceColorsAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceRectanglesAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceFloatsAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Enum)] public sealed class ResourceIntegersAttribute : Attribute { }

	public static class EncodedStrings
	{
		public static string Get(int number) { return number.ToString(CultureInfo.InvariantCulture); }
	}

	public static class ResourceExtensions
	{
		static readonly Lazy<Dictionary<string, string>> Values = new Lazy<Dictionary<string, string>>(() =>
			File.ReadAllLines(Path.Combine(NSBundle.MainBundle.ResourcePath, "Values.txt"))
				.Where(line => line.Contains("=") && !line.StartsWith("#"))
				.Select(line => line.Split(new[] { '=' }, 2))
				.ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim()));

		static string Value(Enum key) { return Values.Value[key.GetType().Name + "." + key]; }

		public static string AsString(this Enum key) { return Value(key); }
		public static float AsFloat(this Enum key) { return float.Parse(Value(key), CultureInfo.InvariantCulture); }
		public static int AsInteger(this Enum key) { return int.Parse(Value(key), CultureInfo.InvariantCulture); }

		/// <summary>The value `x, y, width, height`.</summary>
		public static RectangleF AsRectangleF(this Enum key)
		{
			var numbers = Value(key).Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			return new RectangleF(numbers[0], numbers[1], numbers[2], numbers[3]);
		}

		public static NSImage AsNSImage(this Enum key)
		{
			return new NSImage(Path.Combine(NSBundle.MainBundle.ResourcePath, key + ".png"));
		}
	}
}
