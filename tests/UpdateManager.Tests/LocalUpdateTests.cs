using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace VelsaTo.QualityControl.UpdateManager.Tests
{
	/// <summary>
	/// UpdateDialogUpdateLocally with a folder chosen in its folder browser. The browser starts in
	/// the user's documents folder, so the folder to choose is made there.
	/// </summary>
	public class LocalUpdateTests : IDisposable
	{
		private readonly NativeResourceReader _Strings = new NativeResourceReader(@"Resources\UpdateManagerRes.dll");
		private readonly string _Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "UpdateManagerTests-" + Guid.NewGuid().ToString("N"));
		private readonly string _Log = Path.GetTempFileName();

		public LocalUpdateTests()
		{
			Directory.CreateDirectory(Path.Combine(_Folder, "sub"));
		}

		public void Dispose()
		{
			Directory.Delete(_Folder, true);
			File.Delete(_Log);
		}

		/// <summary>
		/// An installer: a script named *.exe that logs when it starts and when it ends.
		/// </summary>
		private void WriteInstaller(string name)
		{
			string path = Path.Combine(_Folder, name);
			File.WriteAllText(path, "#!/bin/sh\necho " + name + " started >> " + _Log + "\nsleep 0.2\necho " + name + " ended >> " + _Log + "\n");
			Process.Start("chmod", "+x " + path).WaitForExit();
		}

		/// <summary>
		/// Clicks Update, chooses the folder, and closes the message that follows and the dialog;
		/// returns the message's title.
		/// </summary>
		private string ChooseFolder()
		{
			string messageTitle = null;
			UpdateDialogUpdateLocally localUpdate = new UpdateDialogUpdateLocally(_Strings);
			using (new DialogAnswers(
				dialog => DialogAnswers.Click(dialog, "_ButtonUpdate"),
				folderBrowser =>
				{
					TreeView folders = folderBrowser.Controls.OfType<TreeView>().Single();
					TreeNode documents = folders.SelectedNode;
					documents.Expand();
					folders.SelectedNode = documents.Nodes.Cast<TreeNode>().Single(node => node.Text == Path.GetFileName(_Folder));
					((Button) folderBrowser.AcceptButton).PerformClick();
				},
				message =>
				{
					messageTitle = message.Text;
					message.Close();
					localUpdate.Close();
				}))
			{
				localUpdate.ShowDialog();
			}
			return messageTitle;
		}

		[Fact]
		public void RunsTheFoldersInstallersInSortedOrderEachAfterTheLast()
		{
			// Five, so that the folder's own order is unlikely to be sorted already.
			string[] installers = { "e.exe", "b.exe", "d.exe", "a.exe", "c.exe" };
			foreach (string installer in installers)
			{
				WriteInstaller(installer);
			}
			WriteInstaller(Path.Combine("sub", "f.exe"));
			Assert.Equal(_Strings.GetString((int) LocalizedString.DialogLocalUpdatesCompleted), ChooseFolder());
			Assert.Equal(installers.OrderBy(name => name).SelectMany(name => new string[] { name + " started", name + " ended" }), File.ReadAllLines(_Log));
		}

		[Fact]
		public void AFolderWithoutInstallersGivesTheNoUpdatesMessageAndRunsNothing()
		{
			WriteInstaller(Path.Combine("sub", "f.exe"));
			Assert.Equal(_Strings.GetString((int) LocalizedString.DialogNoLocalUpdatesFound), ChooseFolder());
			Assert.Empty(File.ReadAllLines(_Log));
		}
	}
}
