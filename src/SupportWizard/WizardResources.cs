/*
 * Resource keys for the support wizard, with each enum tagged by the attribute for its resource
 * kind. Strings cover wizard text, buttons and send results; images cover the icons; the remaining
 * enums cover an attachment font, colour and rectangle, plus float and integer sizes. Only
 * SendingResultStrings is public.
 */
using Util;
using Util.ResourceManagement;

namespace SupportWizard {
	[ResourceStrings]
	internal enum WizardStrings 
	{
		Title,
		InfoText,
		InfoUninstallText,
		InfoExceptionText,
		Name,
		Email,
		AttachInfo,
		MessageSending,
		MoreReport,
		AttachmentOverflow,
		AttachmentButtonToolTip
	}
	[ResourceStrings]
	public enum SendingResultStrings
	{
		SMTPServerError,
		UncorrectInformation,
		Succes,
		IOError,
		EmptyLetter,
		UnexpectedError
	}
	[ResourceStrings]
	internal enum WizardButtonStrings
	{
		Open,
		Send,
		Exit,
		Yes,
		No,
		SendAnyway,
		Back
	}
	[ResourceImages]
	internal enum WizardIcons 
	{
		RemoveFile,
		Icon,
		Succes,
		Info

	}
	[ResourceFonts]
	internal enum ControlFont
	{
		AttachmentControlFont
	}
	[ResourceColors]
	internal enum ControlColor
	{
		AttachmentControlColor
	}
    [ResourceRectangles]
    internal enum ControlRectangle
    {
        AttachmentControlRectangle
    }
	[ResourceFloats]
	internal enum ControlSizeFloats
	{
        Width,
        Height,
		LabelWidth,
        InnerHeight,
        BorderWidth,
        CornerRadius
	}
	[ResourceIntegers]
	internal enum ControlSizeIntegers
	{
		ButtonSize,
		LabelMarginX,
		LabelMarginY,
		ButtonMarginY
	}
}
