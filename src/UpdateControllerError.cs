namespace VelsaTo.QualityControl.UpdateManager
{
	/// <summary>
	/// The instance of the "null object". Used when there have been errors
	/// preventing the app from initializing properly.
	/// 
	/// Displays a message dialog.
	/// 
	/// If no language was detected matching the host computer OS culture,
	/// then the default english language will be used. In this case, this
	/// dialog box would display a message pop-up indicating that as the
	/// reason for why the dialog appeared.
	/// </summary>
	public class UpdateControllerError : UpdateControllerType
	{
		NativeResourceReader _ResourceReader;

		public UpdateControllerError()
		{
			_ResourceReader = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");
		}

		/// <summary>
		/// Always returns false once the user closes the dialog, unlike the normal controller,
		/// which returns true.
		/// </summary>
		public bool RunUpdateManager()
		{
			// The title comes from its own resource, so this uses the overload that sets both
			// title and message.
			UpdateDialog theDialog = new UpdateDialog(_ResourceReader, LocalizedString.ErrorDialogTitle, LocalizedString.ErrorNoLanguageFound);
			theDialog.ShowDialog();
			theDialog.Dispose();
			return false;
		}
	}
}
