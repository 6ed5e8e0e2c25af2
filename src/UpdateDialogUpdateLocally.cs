/*
 * Installs updates from a local folder. The user picks a folder, and every .exe at its top level
 * runs in sorted path order, each one awaited before the next starts. A message box then reports
 * completion, or reports that no installers were found. Two embedded bitmaps give the progress
 * picture a stopped and a running state, and Help opens a topic in a compiled help file through
 * the native HtmlHelp call.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Resources;

namespace VelsaTo.QualityControl.UpdateManager
{
	public class UpdateDialogUpdateLocally : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _LabelUpdateLocally;
		private System.Windows.Forms.Button _ButtonHelp;
		private System.Windows.Forms.Button _ButtonClose;
		private System.Windows.Forms.Button _ButtonUpdate;
		private NativeResourceReader _ResourceReader;
		private System.Windows.Forms.PictureBox _ProgressIndicator;
		private System.Drawing.Bitmap _ProgressStopped;
		private System.Drawing.Bitmap _ProgressGoing;
		private System.Windows.Forms.Label _ActivityLabel;
		private string _HelpFilePath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		[DllImport("hhctrl.ocx")] private static extern bool HtmlHelp(IntPtr handle, string file, int command, string data);

		public UpdateDialogUpdateLocally(NativeResourceReader resourceReader)
		{
			InitializeComponent();
			
			_ResourceReader = resourceReader;

			_HelpFilePath = "help\\Update_Manager.chm";
			_LabelUpdateLocally.Text = _ResourceReader.GetString((int) LocalizedString.LabelUpdateLocallyText);
			this.Text = _ResourceReader.GetString((int) LocalizedString.LabelDialogUpdateLocally);

			// These names must match the embedded resource names exactly; the streams stay open,
			// as GDI+ needs for a Bitmap read from a stream.
			_ProgressStopped = new Bitmap(GetType().Assembly.GetManifestResourceStream("UpdateManager.images.Stationary-X.bmp"));
			_ProgressGoing = new Bitmap(GetType().Assembly.GetManifestResourceStream("UpdateManager.images.Rotating-X.gif"));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The constructor creates both bitmaps and the form owns them, so they are
				// released with the form.
				_ProgressStopped.Dispose();
				_ProgressGoing.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialogUpdateLocally));
			this._LabelUpdateLocally = new System.Windows.Forms.Label();
			this._ButtonHelp = new System.Windows.Forms.Button();
			this._ButtonClose = new System.Windows.Forms.Button();
			this._ButtonUpdate = new System.Windows.Forms.Button();
			this._ProgressIndicator = new System.Windows.Forms.PictureBox();
			this._ActivityLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._ProgressIndicator)).BeginInit();
			this.SuspendLayout();
			// 
			// _LabelUpdateLocally
			// 
			this._LabelUpdateLocally.Location = new System.Drawing.Point(8, 8);
			this._LabelUpdateLocally.Name = "_LabelUpdateLocally";
			this._LabelUpdateLocally.Size = new System.Drawing.Size(304, 40);
			this._LabelUpdateLocally.TabIndex = 0;
			// 
			// _ButtonHelp
			// 
			this._ButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("_ButtonHelp.Image")));
			this._ButtonHelp.Location = new System.Drawing.Point(256, 96);
			this._ButtonHelp.Name = "_ButtonHelp";
			this._ButtonHelp.Size = new System.Drawing.Size(56, 32);
			this._ButtonHelp.TabIndex = 11;
			this._ButtonHelp.Click += new System.EventHandler(this._ButtonHelp_Click);
			// 
			// _ButtonClose
			// 
			this._ButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("_ButtonClose.Image")));
			this._ButtonClose.Location = new System.Drawing.Point(192, 96);
			this._ButtonClose.Name = "_ButtonClose";
			this._ButtonClose.Size = new System.Drawing.Size(56, 32);
			this._ButtonClose.TabIndex = 10;
			this._ButtonClose.Click += new System.EventHandler(this._ButtonClose_Click);
			// 
			// _ButtonUpdate
			// 
			this._ButtonUpdate.BackColor = System.Drawing.SystemColors.Control;
			this._ButtonUpdate.Image = ((System.Drawing.Image)(resources.GetObject("_ButtonUpdate.Image")));
			this._ButtonUpdate.Location = new System.Drawing.Point(128, 96);
			this._ButtonUpdate.Name = "_ButtonUpdate";
			this._ButtonUpdate.Size = new System.Drawing.Size(56, 32);
			this._ButtonUpdate.TabIndex = 9;
			this._ButtonUpdate.UseVisualStyleBackColor = false;
			this._ButtonUpdate.Click += new System.EventHandler(this._ButtonUpdate_Click);
			// 
			// _ProgressIndicator
			// 
			this._ProgressIndicator.Image = ((System.Drawing.Image)(resources.GetObject("_ProgressIndicator.Image")));
			this._ProgressIndicator.Location = new System.Drawing.Point(8, 48);
			this._ProgressIndicator.Name = "_ProgressIndicator";
			this._ProgressIndicator.Size = new System.Drawing.Size(24, 24);
			this._ProgressIndicator.TabIndex = 13;
			this._ProgressIndicator.TabStop = false;
			// 
			// _ActivityLabel
			// 
			this._ActivityLabel.Location = new System.Drawing.Point(32, 48);
			this._ActivityLabel.Name = "_ActivityLabel";
			this._ActivityLabel.Size = new System.Drawing.Size(280, 32);
			this._ActivityLabel.TabIndex = 12;
			// 
			// UpdateDialogUpdateLocally
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 134);
			this.Controls.Add(this._ProgressIndicator);
			this.Controls.Add(this._ActivityLabel);
			this.Controls.Add(this._ButtonHelp);
			this.Controls.Add(this._ButtonClose);
			this.Controls.Add(this._ButtonUpdate);
			this.Controls.Add(this._LabelUpdateLocally);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UpdateDialogUpdateLocally";
			((System.ComponentModel.ISupportInitialize)(this._ProgressIndicator)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void _ButtonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Only swaps which owned bitmap the picture box shows; the swap disposes neither bitmap.
		/// </summary>
		private void StartProgressIndicator()
		{
			_ProgressIndicator.Image = _ProgressGoing;
		}

		private void StopProgressIndicator()
		{
			_ProgressIndicator.Image = _ProgressStopped;
		}

		private void _ButtonUpdate_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
			folderBrowser.Description = _ResourceReader.GetString((int) LocalizedString.LabelFolderBrowseUpdateSource);
			folderBrowser.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			DialogResult result = folderBrowser.ShowDialog();
			string path = folderBrowser.SelectedPath;
			folderBrowser.Dispose();

			// Cancelling the folder browser does nothing and leaves this dialog open.
			if (DialogResult.OK == result)
			{
				//getting all files
				string[] filePaths = Directory.GetFiles(path, "*.exe");
				// GetFiles searched only the chosen folder, not its subfolders; a three-letter
				// extension pattern also matches longer extensions that begin with exe.
				if (0 != filePaths.Length)
				{
					StartProgressIndicator();
					_LabelUpdateLocally.Text = _ResourceReader.GetString((int) LocalizedString.TextLocalUpdatesInstalling);
					// Painted now, since the installers below keep the UI thread from painting.
					Application.DoEvents();

					// Run the service releases in order, SR5 before 5d.
					StringCollection installFiles = new StringCollection();
					installFiles.AddRange(filePaths);
					// Adapter wraps the StringCollection so that Sort reorders it in place with
					// the default culture-aware comparer, which compares text, not numbers:
					// "Update10.exe" sorts before "Update2.exe" because '1' comes before '2'.
					ArrayList sortedInstallFiles = ArrayList.Adapter(installFiles);
					sortedInstallFiles.Sort();

					// In UpdateManager, when start the process.
					foreach (string installableFile in sortedInstallFiles)
					{
						ProcessStartInfo processInfo= new ProcessStartInfo();
						processInfo.RedirectStandardOutput = false;
						processInfo.FileName = installableFile;

						Process processRunWizard= new Process();
						processRunWizard.StartInfo = processInfo;
						processRunWizard.Start();
						// WaitForExit blocks until each installer exits, so no two installers run
						// at once.
						processRunWizard.WaitForExit();
						processRunWizard.Dispose();
					}
					// The form closes before the completion message, which this handler still
					// shows.
					Close();
					MessageBox.Show(
						_ResourceReader.GetString((int) LocalizedString.TextLocalUpdatesInstalled),
						_ResourceReader.GetString((int) LocalizedString.DialogLocalUpdatesCompleted));
				}
				else
				{
					// When no .exe is found the form stays open, so another folder can be chosen.
					MessageBox.Show(
						_ResourceReader.GetString((int) LocalizedString.TextNoLocalUpdatesFound),
						_ResourceReader.GetString((int) LocalizedString.DialogNoLocalUpdatesFound));
				}
			}
		}

		private void _ButtonHelp_Click(object sender, System.EventArgs e)
		{
			// Command 0 is HH_DISPLAY_TOPIC: it opens the .chm file and shows the topic path given
			// in the last argument, with this form as owner.
			HtmlHelp(Handle, _HelpFilePath, 0, @"UpdateManager/Update_Mastercam_locally_dialog_box.htm");
		}
	}
}
