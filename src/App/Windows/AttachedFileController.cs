/*
 * Controller for an attachment row whose view is loaded from the AttachedFileControl nib in the
 * main bundle and cast to AttachmentLayout. The index-and-name constructor fills in that view,
 * moves it to the given origin and lays it out.
 */
using System;
using System.Drawing;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace App.Windows {
	[Register("AttachedFileControlController")]
	internal sealed class AttachedFileController : NSViewController
	{
		public AttachedFileController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public AttachedFileController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public AttachedFileController() : base("AttachedFileControl", NSBundle.MainBundle)
		{
			Initialize();
		}

		public AttachedFileController(int index, string fileName, PointF origin) : this()
		{
			var view = AttachedFileView;
			if (string.IsNullOrEmpty(fileName))
			{
				// A null or empty name is rejected before any view property is set.
				throw new ArgumentNullException();
			}
			view.Index = index;
			view.FileName = fileName;
			view.SetFrameOrigin(origin);
			view.UpdateLayout();
		}

		void Initialize()
		{
		}

		internal AttachmentLayout AttachedFileView { get { return (AttachmentLayout)base.View; } }

	}
}
