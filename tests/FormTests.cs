/*
 * Starts the wizard with a reason and scripted console lines (type N text, click N, close, and
 * answers to alerts and dialogs), then checks the printed screen, the mail files in the pickup
 * folder, the statistics lines in the log and the exit code. Settings given to Wizard replace the
 * matching appSettings entries, and turning attachments off changes the control numbers as the
 * class summary gives.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The request form, on the console; with attachments 6 is Name, 8 E-mail, 10 the
	/// description, 12 Open, 14 Send, 15 Exit; without them 12 is Send.</summary>
	public class FormTests
	{
		[Theory]
		[InlineData("Manual", "Describe your problem")]
		[InlineData("Crash", "The application has quit unexpectedly")]
		public void Start_ShowsTheFormTextsAndRecordsTheLaunch(string reason, string info)
		{
			using (var wizard = new Wizard().Run(reason))
			{
				Assert.Contains("4 NSTextField: " + info, wizard.Screen);
				Assert.Contains("5 NSTextField: Name:\n6 NSTextField: \n7 NSTextField: E-mail:", wizard.Screen);
				Assert.Contains("3 NSImageView: Icon.png", wizard.Screen);
				Assert.Contains("12 NSButton: Open...\n13 NSProgressIndicator\n14 NSButton: Send\n15 NSButton: Exit", wizard.Screen);
				// The launch is one statistics line on the error stream, with the product name and
				// the reason as its Reason pair.
				Assert.Contains("statistics: SupportWizardLaunch Example App Reason=" + reason, wizard.Log);
			}
		}

		[Theory]
		[InlineData("click 15", 0)]
		[InlineData("close", 200)]
		public void ExitAndClose_EndWithTheirCodes(string line, int code)
		{
			// close shuts the window instead of pressing Exit, and the two ways end with different
			// exit codes, 0 and 200.
			using (var wizard = new Wizard().Run("Manual", line))
			{
				Assert.Equal(code, wizard.ExitCode);
			}
		}

		[Fact]
		public void SendWithContactDetails_MailsTheRequestAndYesClearsTheForm()
		{
			using (var wizard = new Wizard())
			{
				var file = Path.Combine(wizard.Folder, "report.txt");
				File.WriteAllText(file, "details");
				// The line after click 12 is the path given to the open panel; Yes answers the
				// dialog after sending, so the last screen shows the fields emptied and no
				// attachment.
				wizard.Run("Manual", "type 6 Jane Doe", "type 8 jane@example.com", "type 10 It stops", "click 12", file, "click 14", "Yes");

				var mail = wizard.Mails.Single();
				Assert.Contains("Subject: Support Wizard (Example App): Jane Doe", mail);
				// The body ends with a value that follows the reason, 192 for Manual, as the rows
				// of the next test also give.
				Assert.Contains("Name: Jane Doe\nE-mail: jane@example.com\n\nIt stops\n\n192", mail.Replace("\r", ""));
				Assert.Contains("name=report.txt", mail);
				Assert.Contains("6 NSTextField: \n7 NSTextField: E-mail:\n8 NSTextField: \n9 NSScrollView\n10 NSTextView: \n", wizard.LastScreen);
				Assert.DoesNotContain("report.txt", wizard.LastScreen);
				// Answering Yes ends with 1, while No in the next test ends with 0.
				Assert.Equal(1, wizard.ExitCode);
			}
		}

		[Theory]
		[InlineData("Manual", "100", "192", true)]
		[InlineData("Crash", "25", "209", false)]
		[InlineData("Feedback", "100", "267", true)]
		[InlineData("SilentUninstall", "100", "248", false)]
		public void Send_AddsTheReasonsInformationAndNoClosesTheProgram(string reason, string productCode, string information, bool logsSent)
		{
			// Logs go out through the shell sender only for the Manual and Feedback rows, as
			// logsSent states.
			using (var wizard = new Wizard("ProductCode=" + productCode).Run(reason, "type 6 Jane", "type 8 jane@example.com", "click 14", "No"))
			{
				Assert.EndsWith("\n\n" + information, wizard.Mails.Single().Replace("\r", "").TrimEnd());
				Assert.Equal(logsSent, wizard.Log.Contains("logs sent via shell"));
				Assert.Equal(0, wizard.ExitCode);
			}
		}

		[Theory]
		[InlineData("jane@example")]
		[InlineData("jane example.com")]
		[InlineData("")]
		public void WrongEmail_ShowsUncorrectInformationAndSendsNothing(string email)
		{
			using (var wizard = new Wizard().Run("Manual", "type 6 Jane", "type 8 " + email, "click 14", "1"))
			{
				Assert.Contains("[alert] Enter a correct e-mail address", wizard.Screen);
				Assert.Empty(wizard.Mails);
			}
		}

		[Fact]
		public void FailedSend_ShowsUnexpectedError()
		{
			using (var wizard = new Wizard())
			{
				// A file where the pickup folder should be makes writing the mail fail, which must
				// show the send-failure alert.
				File.WriteAllText(wizard.MailFolder, "a file where the mail folder should be");
				wizard.Run("Manual", "type 6 Jane", "type 8 jane@example.com", "click 14", "1");
				Assert.Contains("[alert] The request could not be sent.", wizard.Screen);
			}
		}

		[Theory]
		[InlineData("true", "click 14")]
		[InlineData("false", "click 12")]
		public void WithoutContactDetails_NeedsAFileOrADescription(string attachmentsEnabled, string send)
		{
			// With no name, e-mail, file or description, the e-mail alert comes first and the
			// no-contact-details alert is never shown.
			using (var wizard = new Wizard("AttachmentsEnabled=" + attachmentsEnabled).Run("Manual", send, "1"))
			{
				Assert.Contains("[alert] Enter a correct e-mail address", wizard.Screen);
				Assert.DoesNotContain("[alert] The request has no contact details", wizard.Screen);
			}
		}

		[Fact]
		public void EmptyLetter_SendsAnywayOnceThenOnlyGoesBack()
		{
			using (var wizard = new Wizard("AttachmentsEnabled=false"))
			{
				// With attachments off, 12 is Send and 13 Exit. The first send without contact
				// details goes through with Send anyway; the second time that choice is disabled,
				// so answering 2 is refused and Back returns to the form before Exit.
				wizard.Run("Manual", "type 10 It stops", "click 12", "Send anyway", "Yes", "type 10 Again", "click 12", "2", "Back", "click 13");

				// No name or e-mail was typed, and the mail carries these values in their place.
				Assert.Contains("Name: 3612\nE-mail: 3639\n\nIt stops", wizard.Mails.Single().Replace("\r", ""));
				Assert.Contains("  2 Send anyway (disabled)\nanswer with a button:\nrefused: 2", wizard.Screen);
				Assert.Equal(0, wizard.ExitCode);
			}
		}
	}
}
