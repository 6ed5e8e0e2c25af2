namespace VelsaTo.QualityControl.UpdateManager
{
	/// <summary>
	/// Reads the program's settings: the appSettings section of UpdateManager.exe.config.
	/// </summary>
	public class ConfigurationManager
	{
		public ConfigurationManager()
		{
		}

		/// <summary>
		/// Returns null when the setting is absent.
		/// </summary>
		public string GetSettingAsString(string name)
		{
			return System.Configuration.ConfigurationManager.AppSettings[name];
		}
	}
}
