/*
 * Modal message form that shows one localized string, found by casting a LocalizedString value to
 * a resource id for the native resource reader, with an OK button that closes it. Each constructor
 * stores the reader before InitializeComponent and InitializeLocal run, then sets the message and,
 * in two of the three, the caption.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace VelsaTo.QualityControl.UpdateManager
{
	public class UpdateDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _UpdateMessage;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		private System.Windows.Forms.Button _ButtonOK;
		private System.Exception _ThrownException;
		private NativeResourceReader _ResourceReader;

		public UpdateDialog(NativeResourceReader resourceReader, LocalizedString message, System.Exception thrownException)
		{
			_ResourceReader = resourceReader;
			InitializeComponent();
			InitializeLocal();

			// In this overload the caption is always the fixed update manager title.
			this.Text = _ResourceReader.GetString((int) LocalizedString.LabelMastercamUpdateManagerTitle);

			_ThrownException = thrownException;
			_UpdateMessage.Text = _ResourceReader.GetString((int) message);
		}

		/// <summary>
		/// Sets no caption, and InitializeComponent sets none either.
		/// </summary>
		public UpdateDialog(NativeResourceReader resourceReader, LocalizedString message)
		{
			_ResourceReader = resourceReader;
			InitializeComponent();
			InitializeLocal();

			_ThrownException = null;
			_UpdateMessage.Text = _ResourceReader.GetString((int) message);
		}

		/// <summary>
		/// Both caption and message come from the reader; UpdateControllerError builds its error
		/// dialog this way.
		/// </summary>
		public UpdateDialog(NativeResourceReader resourceReader, LocalizedString title, LocalizedString message)
		{
			_ResourceReader = resourceReader;
			InitializeComponent();
			InitializeLocal();

			this.Text = _ResourceReader.GetString((int) title);

			_ThrownException = null;
			_UpdateMessage.Text = _ResourceReader.GetString((int) message);
		}

		/// <summary>
		/// Content that can't be provided at design time.
		/// </summary>
		private void InitializeLocal()
		{
			// Loads the OK button image that InitializeComponent already set, then replaces it
			// with the bitmap made transparent below.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));

			// I want the close button to be transparent which will work
			// at 16 and 32-bit colour depths as well.
			Bitmap okButtonImage = ((Bitmap) (resources.GetObject("_ButtonOK.Image")));
			okButtonImage.MakeTransparent();
			_ButtonOK.Image = okButtonImage;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));
			this._UpdateMessage = new System.Windows.Forms.Label();
			this._ButtonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _UpdateMessage
			// 
			this._UpdateMessage.Location = new System.Drawing.Point(8, 8);
			this._UpdateMessage.Name = "_UpdateMessage";
			this._UpdateMessage.Size = new System.Drawing.Size(344, 96);
			this._UpdateMessage.TabIndex = 1;
			// 
			// _ButtonOK
			// 
			this._ButtonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this._ButtonOK.Image = ((System.Drawing.Image)(resources.GetObject("_ButtonOK.Image")));
			this._ButtonOK.Location = new System.Drawing.Point(296, 107);
			this._ButtonOK.Name = "_ButtonOK";
			this._ButtonOK.Size = new System.Drawing.Size(56, 32);
			this._ButtonOK.TabIndex = 2;
			this._ButtonOK.Click += new System.EventHandler(this._ButtonOK_Click);
			// 
			// UpdateDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(368, 151);
			this.Controls.Add(this._ButtonOK);
			this.Controls.Add(this._UpdateMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UpdateDialog";
			this.TransparencyKey = System.Drawing.Color.LightPink;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Close ends ShowDialog, but closing a modal dialog does not dispose it, so callers
		/// dispose it themselves.
		/// </summary>
		private void _ButtonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
