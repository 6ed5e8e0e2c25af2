/*
 * Modal notice that the update site could not be reached, with a localized message, a localized
 * caption and a Close button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace VelsaTo.QualityControl.UpdateManager
{
	public class UpdateDialogSiteSelector : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _ButtonClose;
		private System.Windows.Forms.Label _LabelNoUpdateSite;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public UpdateDialogSiteSelector(NativeResourceReader resourceReader, Uri currentSite) 
		{
			InitializeComponent();
			// The reader is used only here and is not kept, so the strings are fixed once the form
			// is built.
			_LabelNoUpdateSite.Text = resourceReader.GetString((int) LocalizedString.ErrorWebConnection);
			this.Text = resourceReader.GetString((int) LocalizedString.DialogUpdateSiteSelection);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never creates components, so only the base disposal does any
			// work here.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialogSiteSelector));
			this._ButtonClose = new System.Windows.Forms.Button();
			this._LabelNoUpdateSite = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _ButtonClose
			// 
			this._ButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._ButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("_ButtonClose.Image")));
			this._ButtonClose.Location = new System.Drawing.Point(164, 88);
			this._ButtonClose.Name = "_ButtonClose";
			this._ButtonClose.Size = new System.Drawing.Size(56, 32);
			this._ButtonClose.TabIndex = 7;
			this._ButtonClose.Click += new System.EventHandler(this._ButtonClose_Click);
			// 
			// _LabelNoUpdateSite
			// 
			this._LabelNoUpdateSite.Location = new System.Drawing.Point(8, 8);
			this._LabelNoUpdateSite.Name = "_LabelNoUpdateSite";
			this._LabelNoUpdateSite.Size = new System.Drawing.Size(352, 56);
			this._LabelNoUpdateSite.TabIndex = 8;
			// 
			// UpdateDialogSiteSelector
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(368, 128);
			this.Controls.Add(this._LabelNoUpdateSite);
			this.Controls.Add(this._ButtonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateDialogSiteSelector";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The button's DialogResult is Cancel, so ShowDialog returns Cancel whichever of the click
		/// or this Close ends it.
		/// </summary>
		private void _ButtonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void _ButtonUpdate_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}
	}
}
