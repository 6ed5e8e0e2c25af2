/*
 * Each test answers the error controller's modal dialog with DialogAnswers, records the dialog's
 * title and message text, and checks them against strings looked up by id in the resource DLL.
 */
using System;
using Xunit;

namespace VelsaTo.QualityControl.UpdateManager.Tests
{
	/// <summary>
	/// The error controller and the message dialog that it shows.
	/// </summary>
	public class ErrorDialogTests
	{
		private readonly NativeResourceReader _Strings = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");

		[Fact]
		public void ErrorControllerShowsItsMessageAndReturnsFalseOnceClosed()
		{
			string[] shown = null;
			bool result;
			// The answer runs inside the dialog's own message loop, so shown is filled before
			// RunUpdateManager returns.
			using (new DialogAnswers(dialog =>
			{
				shown = new string[] { dialog.Text, dialog.Controls["_UpdateMessage"].Text };
				DialogAnswers.Click(dialog, "_ButtonOK");
			}))
			{
				result = new UpdateControllerError().RunUpdateManager();
			}
			Assert.False(result);
			Assert.Equal(new string[] {
				_Strings.GetString((int) LocalizedString.ErrorDialogTitle),
				_Strings.GetString((int) LocalizedString.ErrorNoLanguageFound) }, shown);
		}

		[Fact]
		public void MessageDialogForAnExceptionIsTitledWithTheApplicationsTitle()
		{
			// The dialog is only built, never shown, so its title can be read with no answers
			// queued.
			using (UpdateDialog dialog = new UpdateDialog(_Strings, LocalizedString.ErrorUnknown, new Exception()))
			{
				Assert.Equal(_Strings.GetString((int) LocalizedString.LabelMastercamUpdateManagerTitle), dialog.Text);
			}
		}
	}
}
