using System.Windows.Forms;

namespace VelsaTo.QualityControl.UpdateManager
{
	/// <summary>
	/// Controls the execution of the Update Manager by allocating which
	/// controller to use
	/// </summary>
	public class UpdateController
	{
		UpdateControllerType _TheRealController;

		/// <summary>
		/// The choice is fixed here, so every run goes through UpdateControllerNonEnglish.
		/// </summary>
		public UpdateController()
		{
			_TheRealController = new UpdateControllerNonEnglish();
		}

		public bool RunUpdateManager()
		{
			return _TheRealController.RunUpdateManager();
		}
	}
}
