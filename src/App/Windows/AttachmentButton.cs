using MonoMac.AppKit;
using MonoMac.Foundation;

namespace App.Windows
{
	/// <summary>The remove button of an attached file; Index is the file's position in the list.</summary>
	[Register("AttachmentButton")]
	internal sealed class AttachmentButton : NSButton
	{
		public int Index { get; set; }
	}
}
