using System;
using System.Collections;
using VelsaTo.QualityControl.UpdateManager;

/// <summary>
/// Does a caller's part for the Update Manager's dialogs that only a caller opens:
///   list TITLE=DESCRIPTION ...  the update list, reporting each update that Update hands on
///   local                       the local-update installer
///   error                       the error controller, printing what RunUpdateManager returned
/// </summary>
internal static class Program
{
	[STAThread]
	private static int Main(string[] args)
	{
		string mode = (args.Length > 0) ? args[0] : "";
		if ("list" == mode)
		{
			ShowUpdateList(args);
		}
		else if ("local" == mode)
		{
			new UpdateDialogUpdateLocally(new NativeResourceReader(@"Resources\UpdateManagerRes.dll")).ShowDialog();
		}
		else if ("error" == mode)
		{
			Console.WriteLine("RunUpdateManager returned " + new UpdateControllerError().RunUpdateManager());
		}
		else
		{
			Console.Error.WriteLine("usage: UpdateManagerExample.exe list TITLE=DESCRIPTION ... | local | error");
			return 2;
		}
		return 0;
	}

	private static void ShowUpdateList(string[] args)
	{
		Hashtable titlesAndDescriptions = new Hashtable();
		for (int i = 1; i < args.Length; i++)
		{
			int equals = args[i].IndexOf('=');
			titlesAndDescriptions[args[i].Substring(0, equals)] = args[i].Substring(equals + 1);
		}

		UpdateListForm form = new UpdateListForm(new NativeResourceReader(@"Resources\UpdateManagerRes.dll"));
		form.SetListBox(titlesAndDescriptions);
		form.UpdateClicked += delegate(Queue updateQueue)
		{
			Console.WriteLine("Update: " + string.Join(", ", updateQueue.ToArray()));
			foreach (string updateTitle in updateQueue)
			{
				form.DisplayDownloadStarted(updateTitle);
				form.DisplayDownloadProgessed(updateTitle, "no time remaining");
				form.DisplayDownloadCompleted(updateTitle);
				form.DisplayInstallStarted(updateTitle);
				form.DisplayInstallCompleted(updateTitle);
				Console.WriteLine("Installed: " + updateTitle);
			}
		};
		form.SaveForLocalChanged += delegate(bool saveForLocal)
		{
			Console.WriteLine("Save for local installation: " + saveForLocal);
		};
		form.ShowDialog();
	}
}
