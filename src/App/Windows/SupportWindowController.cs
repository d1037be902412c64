/*
 * Runs a macOS support-request window loaded from a nib. It fills the controls from localized
 * strings according to the launch reason, collects name, email, request text and optional attached
 * files, and hands them to a feedback manager; it then offers to clear the form for another report
 * or to close. For the Uninstall launch reason the form is hidden and a web view is shown instead,
 * pointed at a forced address, a fetched one, or a bundled local page. AwakeFromNib must run
 * InitializeControls before any button handler, because the alerts, the open panel and the
 * attachment list are created there. Background statistics tasks are waited on, up to 15 seconds
 * each, when CloseApplication runs, and the close itself is posted to the main thread with the
 * stored exit code.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Util.ResourceManagement;
using Util.Threading;

namespace App.Windows
{
	[MonoMac.Foundation.RegisterAttribute("MainWindowController")]
	public partial class SupportWindowController : MonoMac.AppKit.NSWindowController, IWizardController
	{
		[Util.Diagnostics.ExternalField("UninstallWindowInfoUri")]
		private static string uninstallWindowInfoUri =
			EncodedStrings.Get(321);

		/// <summary>
		/// When non-empty, LoadUninstallView uses this address directly and never calls
		/// FetchWebViewInfoAsync.
		/// </summary>
		[Util.Diagnostics.ExternalField("ForcedUninstallWebViewUri")]
		private static string forcedUninstallWebViewUri = string.Empty;

		private readonly AppHost host;
		private readonly EnvironmentScript environmentScript;
		/// <summary>
		/// Read once at construction. It chooses both the layout built in InitializeControls and
		/// the send path taken by SendButtonClick, so a later change in the host has no effect on
		/// an already open window.
		/// </summary>
		private readonly bool attachmentsEnabled =
			AppHost.Current.IsAttachmentsEnabled;
		/// <summary>
		/// Frame given to every attachments container that RefreshAttachmentsView recreates.
		/// </summary>
		private readonly System.Drawing.RectangleF attachmentRectangle =
			SupportWizard.ControlRectangle.AttachmentControlRectangle.AsRectangleF();
		private const int SendAnywayLimit = 1; 
		/// <summary>
		/// Counts the sends made after the user confirmed the empty-letter alert. Once it equals
		/// SendAnywayLimit, the alert's second button is disabled before the alert is shown. With
		/// the limit of 1, the first empty send goes through and sets the count to 1, and every
		/// later empty-letter alert offers only the first button. ClearForm does not reset this
		/// count.
		/// </summary>
		private int emptyLetterSendCount;

		/// <summary>
		/// Passed to application.Close. It stays 0 unless CloseWindow sets it, for example to 200
		/// when the window itself is closing.
		/// </summary>
		private int exitCode;
		private MonoMac.AppKit.NSAlert messageAlert;
		private MonoMac.AppKit.NSAlert successAlert;
		private MonoMac.AppKit.NSAlert emptyLetterAlert;
		/// <summary>
		/// Created only when attachments are enabled. Positions in this list are the indexes
		/// carried by the remove buttons, and paths already present are skipped when new ones are
		/// added.
		/// </summary>
		private System.Collections.Generic.List<string> attachedFiles;
		private MonoMac.AppKit.NSView attachmentsView;
		private MonoMac.AppKit.NSOpenPanel openPanel;
		private AttachmentLayout attachedFileView;
		private MonoMac.AppKit.NSWindow window;
		private UninstallWebView uninstallWebView;
		/// <summary>
		/// Stored so that CloseApplication can wait for it before the application closes.
		/// </summary>
		private System.Threading.Tasks.Task launchStatisticsTask;
		private System.Threading.Tasks.Task feedbackStatisticsTask;
		/// <summary>
		/// Stays null if construction fails in WindowDidLoad; SendButtonClick checks for that case
		/// before sending.
		/// </summary>
		private Util.Net.FeedbackManager feedbackManager;

		#region Constructors

		// Call to load from the XIB/NIB file
		public SupportWindowController() : base(EncodedStrings.Get(300))
		{
			host = AppHost.Current;
			// The application script receives this controller, so scripts run through it can reach
			// CloseWindow, SendMessage and SubmitUninstallFeedback.
			environmentScript = new EnvironmentScript(new ApplicationScript(host, this));
		}

		#endregion
		//strongly typed window accessor
		public MainWindow SupportWindow
		{
			get
			{
				// The cast throws if the nib supplies a window of any other type.
				return (MainWindow)base.Window;
			}
		}

		internal AppHost Host
		{
			get
			{
				return host;
			}
		}

		internal EnvironmentScript EnvironmentScript
		{
			get
			{
				return environmentScript;
			}
		}

		public override void AwakeFromNib()
		{
			Util.IO.Log.Trace(EncodedStrings.Get(1));
			base.AwakeFromNib();
			// The window field is cached before InitializeControls because that method,
			// LoadUninstallView and every alert sheet use it.
			window = SupportWindow;
			InitializeControls();
			Util.IO.Log.Trace(EncodedStrings.Get(8));
		}

		public override void WindowDidLoad()
		{
			Util.IO.Log.Trace(EncodedStrings.Get(1));
			base.WindowDidLoad();

			var application = AppHost.Current;
			var appName = application.ProductInfo.AppInfo.Name;
			var productName = application.ProductName;

			// Closing the window through its own close control routes through CloseWindow, so the
			// application exits with code 200.
			SupportWindow.WillClose += (_, __) => this.CloseWindow(200);

			StatisticsReporter.TrackLaunch(productName, application.LaunchReason);

			// Shell log sending is skipped for both uninstall reasons and for three product codes
			// from the encoded table.
			if (application.LaunchReason != Util.Cyan.SupportWizardLaunchReason.Uninstall &&
				application.LaunchReason != Util.Cyan.SupportWizardLaunchReason.SilentUninstall &&
				application.ProductCode != EncodedStrings.Get(15) &&
				application.ProductCode != EncodedStrings.Get(18) &&
				application.ProductCode != EncodedStrings.Get(25))
			{
				Util.Statistics.LogsSending.ShellLogSender.SendLogsViaShell();
			}

			// Only the interactive Uninstall reason starts this task; SilentUninstall does not.
			if (application.LaunchReason ==
				Util.Cyan.SupportWizardLaunchReason.Uninstall)
			{
				launchStatisticsTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
					StatisticsReporter.TrackEventName(productName));
			}

			// A construction failure is only logged. feedbackManager then stays null, and Send
			// shows the unexpected-error message.
			try
			{
				feedbackManager = new Util.Net.FeedbackManager(appName, productName);
			}
			catch (Exception e)
			{
				Util.IO.Log.Warn(EncodedStrings.Get(32), e);
				StatisticsReporter.TrackException(e,
					EncodedStrings.Get(71));
			}

			Util.IO.Log.Trace(EncodedStrings.Get(8));
		}

		[MonoMac.Foundation.Action("FileOpenClick:")]
		private void FileOpenClick(MonoMac.Foundation.NSObject sender)
		{
			StatisticsReporter.TrackAction(Util.Statistics.EventParameter.AttachFileButtonClick);
			// openPanel exists only when attachments are enabled; FileOpen is hidden otherwise.
			// The panel's result code is delivered to OnOpenPanelClosed.
			openPanel.BeginSheet(SupportWindow, this.OnOpenPanelClosed);
		}

		[MonoMac.Foundation.Action("SendButtonClick:")]
		private async void SendButtonClick(MonoMac.Foundation.NSObject sender)
		{
			StatisticsReporter.TrackAction(Util.Statistics.EventParameter.SendButtonClick);

			if (feedbackManager == null)
			{
				this.ShowMessage(SupportWizard.SendingResultStrings.UnexpectedError.AsString());
				return;
			}

			if (attachmentsEnabled)
			{
				await this.SendWithAttachmentsAsync();
			}
			else
			{
				await this.SendWithoutAttachmentsAsync();
			}
		}

		/// <summary>
		/// If any of email, name or description is filled, the email must pass IsEmailCorrect, so a
		/// request with only a description still needs a valid email. If all three are empty, at
		/// least one attachment is required, and the user must confirm the empty-letter alert
		/// before the files are sent under placeholder name and email values.
		/// </summary>
		private async Task SendWithAttachmentsAsync()
		{
			this.SetButtonsEnabled(false);

			Indicator.StartAnimation(this);

			var email = Email.StringValue;
			var name = Name.StringValue;
			var description = Request.Value;
			var additionalInformation = AdditionalInformation;

			bool taskResult;
			if (!string.IsNullOrEmpty(email) || !string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(description))
			{
				if (!Util.ExtensionMethods.IsEmailCorrect(email))
				{
					Indicator.StopAnimation(this);
					this.ShowMessage(SupportWizard.SendingResultStrings.UncorrectInformation.AsString());
					this.SetButtonsEnabled(true);
					return;
				}

				taskResult = await feedbackManager.ProcessUserFeedbackAsync(name, email,
					description, additionalInformation, attachedFiles);
			}
			else
			{
				Indicator.StopAnimation(this);

				// No text and no files leaves nothing to send, so the user is told the information
				// is incorrect.
				if (!attachedFiles.Any())
				{
					this.ShowMessage(SupportWizard.SendingResultStrings.UncorrectInformation.AsString());
					this.SetButtonsEnabled(true);
					return;
				}

				if (this.emptyLetterSendCount == SendAnywayLimit)
				{
					emptyLetterAlert.Buttons[1].Enabled = false;
				}
				var dialogResult = emptyLetterAlert.RunSheetModal(window);
				// The first button is Back, which was added first in InitializeControls; it
				// returns to the form without sending.
				if (dialogResult == (int) MonoMac.AppKit.NSAlertButtonReturn.First)
				{
					this.SetButtonsEnabled(true);
					return;
				}

				Indicator.StartAnimation(this);
				// Encoded placeholder values take the place of the empty name and email.
				taskResult = await feedbackManager.ProcessUserFeedbackAsync(
					EncodedStrings.Get(3612),
					EncodedStrings.Get(3639), description,
					additionalInformation, attachedFiles);
				emptyLetterSendCount++;
			}

			Indicator.StopAnimation(this);

			if (!taskResult)
			{
				this.ShowMessage(SupportWizard.SendingResultStrings.UnexpectedError.AsString());
			}
			else
			{
				// In successAlert the first button is No and the second is Yes. No closes the
				// application; Yes clears the form so another report can be written.
				var result = successAlert.RunSheetModal(window);
				if (result != (int) MonoMac.AppKit.NSAlertButtonReturn.First)
				{
					this.ClearForm();
				}
				else
				{
					this.CloseApplication();
				}
			}

			this.SetButtonsEnabled(true);
		}

		/// <summary>
		/// Differs from the attachments path in one rule: description does not count as identifying
		/// input. With name and email both empty, a non-empty description is required and the
		/// empty-letter confirmation is shown, even though the request text is present.
		/// </summary>
		private async Task SendWithoutAttachmentsAsync()
		{
			this.SetButtonsEnabled(false);

			Indicator.StartAnimation(this);

			var email = Email.StringValue;
			var name = Name.StringValue;
			var description = Request.Value;
			var additionalInformation = AdditionalInformation;

			bool taskResult;
			// Only name or email triggers email validation here. For example, an empty name with
			// the email "a@b" still has to pass IsEmailCorrect.
			if (!string.IsNullOrEmpty(email) || !string.IsNullOrEmpty(name))
			{
				if (!Util.ExtensionMethods.IsEmailCorrect(email))
				{
					Indicator.StopAnimation(this);
					this.ShowMessage(SupportWizard.SendingResultStrings.UncorrectInformation.AsString());
					this.SetButtonsEnabled(true);
					return;
				}

				taskResult = await feedbackManager.ProcessUserFeedbackAsync(name, email,
					description, additionalInformation, attachedFiles);
			}
			else
			{
				Indicator.StopAnimation(this);

				if (string.IsNullOrEmpty(description))
				{
					this.ShowMessage(SupportWizard.SendingResultStrings.UncorrectInformation.AsString());
					this.SetButtonsEnabled(true);
					return;
				}

				if (this.emptyLetterSendCount == SendAnywayLimit)
				{
					emptyLetterAlert.Buttons[1].Enabled = false;
				}
				var dialogResult = emptyLetterAlert.RunSheetModal(window);
				if (dialogResult == (int) MonoMac.AppKit.NSAlertButtonReturn.First)
				{
					this.SetButtonsEnabled(true);
					return;
				}

				Indicator.StartAnimation(this);
				taskResult = await feedbackManager.ProcessUserFeedbackAsync(
					EncodedStrings.Get(3612),
					EncodedStrings.Get(3639), description,
					additionalInformation, attachedFiles);
				emptyLetterSendCount++;
			}

			Indicator.StopAnimation(this);

			if (!taskResult)
			{
				this.ShowMessage(SupportWizard.SendingResultStrings.UnexpectedError.AsString());
			}
			else
			{
				var result = successAlert.RunSheetModal(window);
				if (result != (int) MonoMac.AppKit.NSAlertButtonReturn.First)
				{
					this.ClearForm();
				}
				else
				{
					this.CloseApplication();
				}
			}

			this.SetButtonsEnabled(true);
		}

		[MonoMac.Foundation.Action("ExitButtonClick:")]
		private void ExitButtonClick(MonoMac.Foundation.NSObject sender)
		{
			StatisticsReporter.TrackAction(Util.Statistics.EventParameter.ExitButtonClick);
			this.CloseApplication();
		}

		/// <summary>
		/// Sets the code reported by CloseApplication, which otherwise reports 0.
		/// </summary>
		public void CloseWindow(int code)
		{
			exitCode = code;
			CloseApplication();
		}

		public void SendMessage(string message)
		{
			// uninstallWebView is created only by LoadUninstallView, so this works only in an
			// Uninstall launch.
			uninstallWebView.SendMessage(message);
		}

		private void ShowMessage(string text)
		{
			ShowMessage(window, text);
		}

		/// <summary>
		/// parentWindow may be the open panel, so overflow messages appear as a sheet on that
		/// panel. The single messageAlert is reused, and its text is overwritten on each call.
		/// </summary>
		private void ShowMessage(MonoMac.AppKit.NSWindow parentWindow, string text)
		{
			Util.IO.Log.Trace(EncodedStrings.Get(1));
			messageAlert.MessageText = text;
			messageAlert.RunSheetModal(parentWindow);
			Util.IO.Log.Trace(EncodedStrings.Get(8));
		}

		private void SetButtonsEnabled(bool enabled)
		{
			FileOpen.Enabled = enabled;
			Send.Enabled = enabled;
			Exit.Enabled = enabled;
		}

		private void ClearForm()
		{
			// Clears the text fields and, when attachments are enabled, replaces the file list and
			// rebuilds the attachment view. The empty-letter counter keeps its value.
			Email.StringValue = string.Empty;
			Name.StringValue = string.Empty;
			Request.Value = string.Empty;
			if (attachmentsEnabled)
			{
				attachedFiles = new List<string>();
				RefreshAttachmentsView();
			}
		}

		private void ShowUninstallWebView()
		{
			var contentView = window.ContentView;

			if (contentView != null)
			{
				// Every non-WebView subview of the content view is hidden, which leaves room for
				// the uninstall page.
				foreach (var view in contentView.Subviews.Where(subview =>
					subview != null && !(subview is MonoMac.WebKit.WebView)))
				{
					view.Hidden = true;
				}
			}

			wv_OnUninstall.Hidden = false;
		}

		/// <summary>
		/// This is async void and is called without await from InitializeControls, so the window
		/// finishes loading before the address is known. Any failure, including one while fetching,
		/// falls back to a page inside the app bundle built from two encoded path segments.
		/// </summary>
		private async void LoadUninstallView()
		{
			ShowUninstallWebView();
			uninstallWebView = new UninstallWebView(wv_OnUninstall, this);

			try
			{
				SupportWizard.JsApi.WebViewInfo webViewInfo;
				if (!string.IsNullOrEmpty(SupportWindowController.forcedUninstallWebViewUri))
				{
					webViewInfo = new SupportWizard.JsApi.WebViewInfo {Url = SupportWindowController.forcedUninstallWebViewUri,};
				}
				else
				{
					// Used only when no forced address has been set.
					webViewInfo = await this.FetchWebViewInfoAsync();
				}

				uninstallWebView.SendMessage(webViewInfo.Url);
			}
			catch (Exception e)
			{
				Util.IO.Log.Warn(EncodedStrings.Get(3694), e);
				var url = System.IO.Path.Combine(MonoMac.Foundation.NSBundle.MainBundle.ResourcePath,
					EncodedStrings.Get(3775));
				var uriResult = System.IO.Path.Combine(url, EncodedStrings.Get(3782));
				uninstallWebView.SendMessage(uriResult);
			}
		}

		private void InitializeControls()
		{
			messageAlert = new MonoMac.AppKit.NSAlert
				{Icon = SupportWizard.WizardIcons.Info.AsNSImage()}; 

			// Uninstall returns early, so the attachment setup, successAlert and emptyLetterAlert
			// are never created in that mode; only messageAlert exists. SilentUninstall takes the
			// default branch.
			switch (AppHost.Current.LaunchReason)
			{
				case Util.Cyan.SupportWizardLaunchReason.Uninstall:
					window.Title = SupportWizard.UninstallStrings.Title.AsString();
					this.LoadUninstallView();
					return;
				case Util.Cyan.SupportWizardLaunchReason.Crash:
					InfoText.StringValue = SupportWizard.WizardStrings.InfoExceptionText.AsString();
					break;
				default:
					InfoText.StringValue = SupportWizard.WizardStrings.InfoText.AsString();
					break;
			}

			if (attachmentsEnabled)
			{
				attachedFiles = new List<string>();
				attachmentsView = new MonoMac.AppKit.NSView(attachmentRectangle);
				MainView.AddSubview(attachmentsView);
				openPanel = new MonoMac.AppKit.NSOpenPanel
					{CanChooseFiles = true, CanChooseDirectories = false, AllowsMultipleSelection = true};

				AttachFileInfo.StringValue = SupportWizard.WizardStrings.AttachInfo.AsString();
				FileOpen.Title = SupportWizard.WizardButtonStrings.Open.AsString();
			}
			else
			{
				AttachFileInfo.Hidden = true;
				FileOpen.Hidden = true;
				var size = RequestView.Frame.Size;
				// Without attachments, the request view grows 50 points taller to fill the space
				// left by the hidden attachment controls.
				RequestView.SetFrameSize(new System.Drawing.SizeF(size.Width, size.Height + 50));
			}

			Icon.Image = SupportWizard.WizardIcons.Icon.AsNSImage();
			NameInfo.StringValue = SupportWizard.WizardStrings.Name.AsString();
			EmailInfo.StringValue = SupportWizard.WizardStrings.Email.AsString();
			Send.Title = SupportWizard.WizardButtonStrings.Send.AsString();
			Exit.Title = SupportWizard.WizardButtonStrings.Exit.AsString();
			successAlert = new MonoMac.AppKit.NSAlert();
			// The order of the buttons matters, because the send methods compare the result
			// against the first button (No).
			successAlert.AddButton(SupportWizard.WizardButtonStrings.No.AsString());
			successAlert.AddButton(SupportWizard.WizardButtonStrings.Yes.AsString());
			successAlert.Icon = SupportWizard.WizardIcons.Succes.AsNSImage();
			successAlert.MessageText = SupportWizard.SendingResultStrings.Succes.AsString() +
															Environment.NewLine +
															SupportWizard.WizardStrings.MoreReport.AsString();
			emptyLetterAlert = new MonoMac.AppKit.NSAlert();
			// Back is added first and SendAnyway second. Buttons[1] in the send methods refers to
			// SendAnyway.
			emptyLetterAlert.AddButton(
				SupportWizard.WizardButtonStrings.Back.AsString());
			emptyLetterAlert.AddButton(SupportWizard.WizardButtonStrings.SendAnyway.AsString());
			emptyLetterAlert.Icon = SupportWizard.WizardIcons.Info.AsNSImage();
			emptyLetterAlert.MessageText =
				SupportWizard.SendingResultStrings.EmptyLetter.AsString();
		}

		private void CloseApplication()
		{
			Util.IO.Log.Trace(EncodedStrings.Get(1));

			// The window is hidden first, so any waits below happen with no visible UI.
			window.OrderOut(this);

			// The Prohibited activation policy removes the app from the Dock and stops it from
			// being activated while shutdown proceeds.
			MonoMac.AppKit.NSApplication.SharedApplication.ActivationPolicy = MonoMac.AppKit.NSApplicationActivationPolicy.Prohibited;

			if (launchStatisticsTask != null)
			{
				// Blocks the calling thread for at most 15 seconds per task. After that the close
				// continues whether or not the statistics were sent.
				launchStatisticsTask.Wait(15000);
			}

			if (feedbackStatisticsTask != null)
			{
				feedbackStatisticsTask.Wait(15000);
			}

			var application = AppHost.Current;
			// Posting defers Close until the current handler has returned, and passes the exit
			// code as it is at that moment.
			application.MainThreadContext.Post(() => application.Close(this.exitCode));
			
			Util.IO.Log.Trace(EncodedStrings.Get(8));
		}

		/// <summary>
		/// The summary event is tracked synchronously, and the detailed event runs in the
		/// background. A second call replaces feedbackStatisticsTask, so only the most recent
		/// detailed send is waited on at close.
		/// </summary>
		public void SubmitUninstallFeedback(string reason, string comment, string selectedCheckBoxes)
		{
			var productName = host.ProductName;
			StatisticsReporter.TrackFeedback(productName, comment, reason, selectedCheckBoxes);
			feedbackStatisticsTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
				StatisticsReporter.TrackFeedbackDetailed(productName, comment, reason, selectedCheckBoxes, EncodedStrings.Get(3927)));
		}

		/// <summary>
		/// Rebuilds the container from scratch instead of patching it. Each file view sits at x = i
		/// * (AttachmentLayout.Width + 10); for example, the third file (i = 2) sits at 2 * Width +
		/// 20. The remove buttons get their handlers again on each rebuild, and each button carries
		/// its current list index.
		/// </summary>
		private void RefreshAttachmentsView()
		{
			attachmentsView.RemoveFromSuperview();
			attachmentsView = new MonoMac.AppKit.NSView(attachmentRectangle);
			attachmentsView.AutoresizingMask = MonoMac.AppKit.NSViewResizingMask.MinXMargin |
																MonoMac.AppKit.NSViewResizingMask.MaxYMargin;
			if (attachedFiles.Count > 0)
			{
				for (var i = 0; i < attachedFiles.Count; i++)
				{
					float x = i * AttachmentLayout.Width + i * 10;
					System.Drawing.PointF point = new System.Drawing.PointF(x, 0);
					string fileName = System.IO.Path.GetFileName(attachedFiles[i]);
					// After the loop this field holds the view of the last file.
					attachedFileView =
						new AttachedFileController(i, fileName, point).AttachedFileView;
					var removeFileButton = attachedFileView.RemoveButton;
					removeFileButton.Activated += this.RemoveAttachmentClick;
					attachmentsView.AddSubview(attachedFileView);
				}
			}

			MainView.AddSubview(attachmentsView);
		}

		/// <summary>
		/// Rejects a selection that would bring the total to more than 5 entries or more than 20
		/// MiB. The count includes paths that are already attached and will later be skipped as
		/// duplicates. For example, 3 attached plus 3 chosen gives 6, which is refused.
		/// </summary>
		private bool CanAttachFiles(IEnumerable<string> paths)
		{
			string[] files = paths.ToArray();
			if (attachedFiles.Count + files.Length > 5)
			{
				return false;
			}

			long totalSize = 0L;
			// The running total carries over from the existing files to the new ones, so the limit
			// applies to everything combined.
			bool exceeded = ExceedsSizeLimit(ref totalSize, attachedFiles) ||
						ExceedsSizeLimit(ref totalSize, files);
			return !exceeded;
		}

		/// <summary>
		/// A missing path adds nothing, and a directory adds its total size. The method returns
		/// true as soon as the running total exceeds maxSize, so a total exactly equal to 20971520
		/// bytes is allowed.
		/// </summary>
		private static bool ExceedsSizeLimit(ref long totalSize, IEnumerable<string> paths,
			int maxSize = 20971520)
		{
			foreach (var path in paths)
			{
				FileInfo fileInfo = new FileInfo(path);
				if (fileInfo.Exists)
				{
					totalSize += fileInfo.Length;
				}
				else
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(path);
					if (directoryInfo.Exists)
					{
						totalSize += Util.IO.Extensions.GetTotalSize(directoryInfo);
					}
				}

				if (totalSize > maxSize)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Throws ArgumentException for any launch reason not listed. Both send methods read this
		/// value before validating input, so the exception surfaces from the send.
		/// </summary>
		private static string AdditionalInformation
		{
			get
			{
				switch (AppHost.Current.LaunchReason)
				{
					case Util.Cyan.SupportWizardLaunchReason.Manual:
						return EncodedStrings.Get(192);
					case Util.Cyan.SupportWizardLaunchReason.Crash:
						return EncodedStrings.Get(209);
					case Util.Cyan.SupportWizardLaunchReason.Uninstall:
					case Util.Cyan.SupportWizardLaunchReason.SilentUninstall:
						return EncodedStrings.Get(248);
					case Util.Cyan.SupportWizardLaunchReason.Feedback:
						return EncodedStrings.Get(267);
					default:
						throw new ArgumentException();
				}
			}
		}
		//ui
		#region Outlets

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextField AttachFileInfo { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextField Email { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextField EmailInfo { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSButton Exit { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSButton FileOpen { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSImageView Icon { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSProgressIndicator Indicator { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextField InfoText { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSView MainView { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextField Name { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextField NameInfo { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSTextView Request { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSScrollView RequestView { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.AppKit.NSButton Send { get; set; }

		[MonoMac.Foundation.Outlet]
		private MonoMac.WebKit.WebView wv_OnUninstall { get; set; }
		#endregion

		/// <summary>
		/// Disposes each connected outlet and sets its property to null; outlets that are already
		/// null are skipped, so repeated calls do nothing more.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (AttachFileInfo != null)
			{
				AttachFileInfo.Dispose();
				AttachFileInfo = null;
			}

			if (Email != null)
			{
				Email.Dispose();
				Email = null;
			}

			if (EmailInfo != null)
			{
				EmailInfo.Dispose();
				EmailInfo = null;
			}

			if (Exit != null)
			{
				Exit.Dispose();
				Exit = null;
			}

			if (FileOpen != null)
			{
				FileOpen.Dispose();
				FileOpen = null;
			}

			if (Icon != null)
			{
				Icon.Dispose();
				Icon = null;
			}

			if (Indicator != null)
			{
				Indicator.Dispose();
				Indicator = null;
			}

			if (InfoText != null)
			{
				InfoText.Dispose();
				InfoText = null;
			}

			if (MainView != null)
			{
				MainView.Dispose();
				MainView = null;
			}

			if (Name != null)
			{
				Name.Dispose();
				Name = null;
			}

			if (NameInfo != null)
			{
				NameInfo.Dispose();
				NameInfo = null;
			}

			if (Request != null)
			{
				Request.Dispose();
				Request = null;
			}

			if (Send != null)
			{
				Send.Dispose();
				Send = null;
			}

			if (RequestView != null)
			{
				RequestView.Dispose();
				RequestView = null;
			}

			if (wv_OnUninstall != null)
			{
				wv_OnUninstall.Dispose();
				wv_OnUninstall = null;
			}
		}

		private void OnOpenPanelClosed(int result)
		{
			// Cancel and every other response leave the attachments unchanged.
			if (result == (int) MonoMac.AppKit.NSModalResponse.OK)
			{
				var urls = openPanel.Urls;
				if (urls != null && urls.Length != 0)
				{
					// Non-file URLs are dropped, and limits are checked on the whole selection
					// before duplicates are removed.
					var filePaths = (from url in urls
									where url.IsFileUrl
									select url.Path).ToArray();
					if (CanAttachFiles(filePaths))
					{
						attachedFiles.AddRange(from path in filePaths
																	where !attachedFiles.Contains(path)
																	select path);
						RefreshAttachmentsView();
					}
					else
					{
						// The overflow message is shown as a sheet on the open panel, not on the
						// main window.
						ShowMessage(openPanel,
							SupportWizard.WizardStrings.AttachmentOverflow.AsString());
					}
				}
			}
		}

		private void RemoveAttachmentClick(object sender, EventArgs e)
		{
			// The button's index was assigned by the last rebuild. Rebuilding right after RemoveAt
			// renumbers the remaining buttons so their indexes match the list again.
			if (sender is AttachmentButton button)
			{
				attachedFiles.RemoveAt(button.Index);
				RefreshAttachmentsView();
			}
		}
	}
}
