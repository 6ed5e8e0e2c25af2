/*
 * Tests the program's startup parts. It checks that the resource reader resolves its path from the
 * program's folder and that an id missing from the table gives an empty string. It reads settings
 * from a config file written for each test and loaded in a new AppDomain. It runs UpdateController
 * with no update site, with a loopback port where nothing listens, and with a loopback
 * HttpListener. Dialogs are answered by a DialogAnswers made inside the child domain, and each
 * result comes back through AppDomain data.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace VelsaTo.QualityControl.UpdateManager.Tests
{
	/// <summary>
	/// The start: the string table, the settings, and UpdateController as Main runs it.
	/// </summary>
	public class StartupTests
	{
		private readonly NativeResourceReader _Strings = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");

		/// <summary>
		/// Runs a part of the program in an AppDomain of its own, whose settings hold updatesite
		/// (none when null): settings are read once in an AppDomain, as when the program starts.
		/// The part hands back its result with AppDomain.SetData("result", ...).
		/// </summary>
		private static object RunWithUpdateSite(string site, CrossAppDomainDelegate part)
		{
			string settingsFile = Path.GetTempFileName();
			File.WriteAllText(settingsFile, "<configuration><appSettings>"
				+ ((null == site) ? "" : "<add key=\"updatesite\" value=\"" + site + "\" />")
				+ "</appSettings></configuration>");
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			setup.ConfigurationFile = settingsFile;
			// The child domain keeps this domain's base directory, so the relative path
			// Resources\UpdateManagerRes.dll resolves to the same file in both.
			AppDomain program = AppDomain.CreateDomain("UpdateManager", null, setup);
			try
			{
				// The part runs in the child domain, so it can only pass back plain values such as
				// string arrays or an int.
				program.DoCallBack(part);
				return program.GetData("result");
			}
			finally
			{
				// Both steps sit in finally, so a part that throws still unloads its domain and
				// removes its settings file.
				AppDomain.Unload(program);
				File.Delete(settingsFile);
			}
		}

		private static string FreeLoopbackSite()
		{
			// Port 0 lets the system pick a free port, which is read back before the listener
			// stops.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			return "http://127.0.0.1:" + port + "/";
		}

		[Fact]
		public void ReadsAStringByIdFromAnyWorkingDirectory()
		{
			string workingDirectory = Environment.CurrentDirectory;
			// The working directory moves to the temp folder, so the read only succeeds because
			// the path is taken from the program's folder.
			Environment.CurrentDirectory = Path.GetTempPath();
			try
			{
				NativeResourceReader reader = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");
				Assert.Equal("Update Manager", reader.GetString((int) LocalizedString.LabelMastercamUpdateManagerTitle));
			}
			finally
			{
				Environment.CurrentDirectory = workingDirectory;
			}
		}

		[Fact]
		public void AnIdThatTheTableLacksGivesAnEmptyString()
		{
			// Id 5000 is entry 5000 % 16 = 8 of block 5000 / 16 + 1 = 313, so this holds as long
			// as the table has no block 313.
			Assert.Equal("", _Strings.GetString(5000));
		}

		[Fact]
		public void ReadsAPresentSettingAndNullForAnAbsentOne()
		{
			string[] settings = (string[]) RunWithUpdateSite("http://localhost:8080/", () =>
			{
				ConfigurationManager configuration = new ConfigurationManager();
				AppDomain.CurrentDomain.SetData("result", new string[] {
					configuration.GetSettingAsString("updatesite"), configuration.GetSettingAsString("nosuchsetting") });
			});
			Assert.Equal(new string[] { "http://localhost:8080/", null }, settings);
		}

		[Fact]
		public void NoUpdateSiteShowsTheSiteNotice()
		{
			AssertSiteNoticeShows(null);
		}

		[Fact]
		public void UnreachableUpdateSiteShowsTheSiteNotice()
		{
			// Nothing listens on the port once the listener that found it has stopped.
			AssertSiteNoticeShows(FreeLoopbackSite());
		}

		private void AssertSiteNoticeShows(string site)
		{
			string[] shown = (string[]) RunWithUpdateSite(site, () =>
			{
				string title = null;
				string message = null;
				using (DialogAnswers answers = new DialogAnswers(notice =>
				{
					title = notice.Text;
					message = notice.Controls["_LabelNoUpdateSite"].Text;
					DialogAnswers.Click(notice, "_ButtonClose");
				}))
				{
					bool result = new UpdateController().RunUpdateManager();
					// Shown.Count counts every dialog, including any extra one that DialogAnswers
					// closes itself, so 1 means the notice alone appeared.
					AppDomain.CurrentDomain.SetData("result", new string[] { result.ToString(), answers.Shown.Count.ToString(), title, message });
				}
			});
			Assert.Equal(new string[] { "True", "1",
				_Strings.GetString((int) LocalizedString.DialogUpdateSiteSelection),
				_Strings.GetString((int) LocalizedString.ErrorWebConnection) }, shown);
		}

		[Fact]
		public void ReachableUpdateSiteGetsItsRequestAndNoNotice()
		{
			string site = FreeLoopbackSite();
			HttpListener server = new HttpListener();
			server.Prefixes.Add(site);
			server.Start();
			try
			{
				// The continuation closes the response once the one request arrives; IsCompleted
				// then shows the request came before RunWithUpdateSite returned.
				Task<HttpListenerContext> request = server.GetContextAsync();
				request.ContinueWith(answered => answered.Result.Response.Close());
				int noticesShown = (int) RunWithUpdateSite(site, () =>
				{
					// No answers are queued, so any dialog that appears is closed and counted, and
					// 0 means none showed.
					using (DialogAnswers answers = new DialogAnswers())
					{
						try
						{
							new UpdateController().RunUpdateManager();
						}
						catch (Win32Exception)
						{
							// Opening the site in the browser is the host's part; Mono 6.8 cannot.
						}
						AppDomain.CurrentDomain.SetData("result", answers.Shown.Count);
					}
				});
				Assert.True(request.IsCompleted);
				Assert.Equal(0, noticesShown);
			}
			finally
			{
				server.Close();
			}
		}
	}
}
