/*
 * Sizes and fills one attachment row from resource values each time UpdateLayout runs: the file
 * name label sits at the left margin and the square remove button right after it. Index and
 * FileName must be set, and the nib must have connected the outlets, before UpdateLayout is
 * called.
 */
using System.Drawing;
using MonoMac.AppKit;
using MonoMac.Foundation;
using SupportWizard;
using Util.ResourceManagement;

namespace App.Windows
{
	/// <summary>The view of one attached file: its name and its remove button.</summary>
	[Register("AttachmentLayout")]
	internal sealed class AttachmentLayout : NSView
	{
		[Export("initWithCoder:")]
		public AttachmentLayout(NSCoder coder) : base(coder)
		{
		}

		public static float Width { get { return ControlSizeFloats.Width.AsFloat(); } }

		public int Index { get; set; }
		public string FileName { get; set; }

		[Outlet]
		public AttachmentButton RemoveButton { get; set; }

		[Outlet]
		NSTextField FileNameLabel { get; set; }

		/// <summary>Sizes the item, places the file name and the remove button, and sets up the button.</summary>
		public void UpdateLayout()
		{
			var labelWidth = ControlSizeFloats.LabelWidth.AsFloat();
			var labelMarginX = ControlSizeIntegers.LabelMarginX.AsInteger();
			var buttonSize = ControlSizeIntegers.ButtonSize.AsInteger();
			SetFrameSize(new SizeF(Width, ControlSizeFloats.Height.AsFloat()));
			FileNameLabel.StringValue = FileName;
			FileNameLabel.Frame = new RectangleF(labelMarginX, ControlSizeIntegers.LabelMarginY.AsInteger(),
				labelWidth, ControlSizeFloats.InnerHeight.AsFloat());
			// The button's x is the label's right edge; for example, a margin of 8 plus a label
			// width of 200 gives 208.
			RemoveButton.Frame = new RectangleF(labelMarginX + labelWidth, ControlSizeIntegers.ButtonMarginY.AsInteger(),
				buttonSize, buttonSize);
			// Index is copied only here, so a later change needs another UpdateLayout.
			RemoveButton.Index = Index;
			RemoveButton.Image = WizardIcons.RemoveFile.AsNSImage();
			RemoveButton.ToolTip = WizardStrings.AttachmentButtonToolTip.AsString();
		}
	}
}
