/*
 * Actions the script bridge asks of the wizard window: closing, messaging and uninstall feedback.
 */
namespace App.Windows
{
	internal interface IWizardController
	{
		void CloseWindow(int result);
		void SendMessage(string message);
		void SubmitUninstallFeedback(string reason, string comment, string selectedCheckBoxes);
	}
}
