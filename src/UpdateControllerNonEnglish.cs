/*
 * Reads the update site address from configuration and checks it with one HTTP request. If that
 * succeeds, it opens the site through the shell; if the address is missing or unreachable, it
 * shows the site selector dialog instead.
 */
using System;
using System.Diagnostics;
using System.Net;

namespace VelsaTo.QualityControl.UpdateManager
{
	/// <summary>
	/// Controls the update process.
	/// </summary>
	public class UpdateControllerNonEnglish : UpdateControllerType
	{
		private readonly Uri _UpdateWebSite;
		private readonly NativeResourceReader _ResourceReader;

		public UpdateControllerNonEnglish()
		{
			ConfigurationManager configuration = new ConfigurationManager();
			_ResourceReader = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");

			string updateSite = configuration.GetSettingAsString("updatesite");

			// With no "updatesite" setting the address stays null, and ConnectToUpdateSite later
			// turns that into the failure dialog.
			if (null == updateSite)
			{
				_UpdateWebSite = null;
			}
			else
			{
				_UpdateWebSite = new Uri(updateSite);
			}
		}

		public bool RunUpdateManager()
		{
			// ConnectToUpdateSite returns true both after the launch and after the failure dialog,
			// so one call ends the loop.
			while (! ConnectToUpdateSite())
			{
			}
			return true;
		}

		private bool ConnectToUpdateSite()
		{
			try
			{
				if (null == _UpdateWebSite)
				{
					// Thrown as a WebException so that the same catch block shows the dialog.
					throw new WebException("update site is null");
				}

				HttpWebRequest aWebRequest = (HttpWebRequest)WebRequest.Create(_UpdateWebSite);
				aWebRequest.AllowAutoRedirect = false;

				// The response only proves the site can be reached; GetResponse throws
				// WebException on a connection failure or an error status, which skips the launch.
				aWebRequest.GetResponse().Close();

				ProcessStartInfo webStartInfo = new ProcessStartInfo();
				webStartInfo.RedirectStandardOutput = false;
				webStartInfo.FileName = _UpdateWebSite.ToString();
				webStartInfo.UseShellExecute = true;

				Process webProcess = new Process();
				webProcess.StartInfo = webStartInfo;
				webProcess.Start();
				webProcess.Dispose();
			}
			catch (WebException )
			{
				UpdateDialogSiteSelector aDialog = new UpdateDialogSiteSelector(_ResourceReader, _UpdateWebSite);
				aDialog.ShowDialog();
				aDialog.Dispose();
			}
			return true;
		}
	}
}
