/*
 * Resource string keys for the uninstall survey: titles, reasons, sub-choices with feedback
 * placeholders, thank-you text, button labels and a URL.
 */
using Util;
using Util.ResourceManagement;

namespace SupportWizard {
	[ResourceStrings]
	internal enum UninstallStrings
	{
Title,              
HeaderTitle,
UninstallReason,
ReinstallReason,
BadPriceReason,
AdvertiseReason,
NotNeedReason,
BadSupportReason,
Feedback1PlaceHolder,
NotDisclosedPrice,
HighPrice,
Feedback2PlaceHolder,
Feedback3PlaceHolder,
UnnededFeatures,
TooComplex,
SlowedMac,
Feedback4PlaceHolder,
SlowResponse,
LackProfessionalism,
Feedback5PlaceHolder,
ThankYou,
ThanksDescription,
DescriptionWithArrow,
BtnUninstall,
ButtonsDelimeter,
BtnGetFree,
BtnClose,
GetFreeUrl
	}
}
