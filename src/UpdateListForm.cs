/*
 * Shows available updates as a checked list and displays the description of the selected one. It
 * reports the user's choices through events and reflects download and install progress. The caller
 * fills the list with SetListBox, then handles UpdateClicked, which delivers the checked titles,
 * and SaveForLocalChanged. As each title is processed, the caller calls the Display methods, which
 * enable or disable the Update and Close buttons, swap the progress picture between a still and an
 * animated bitmap, and set the activity text. The same Hashtable serves both to build the list and
 * to look up descriptions.
 */
namespace VelsaTo.QualityControl.UpdateManager {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public class UpdateListForm : System.Windows.Forms.Form {
        private System.Windows.Forms.CheckedListBox _UpdateListBox;
        private System.Windows.Forms.Label _LabelAvailableUpdates;
        private System.Windows.Forms.Label _LabelUpdateDetails;
        private System.Windows.Forms.Label _ActivityLabel;
        private System.Windows.Forms.RichTextBox _UpdateDescriptionRichTextBox;
        private System.Windows.Forms.Button _ButtonUpdate;
        private System.Windows.Forms.Button _ButtonClose;
        private System.Windows.Forms.PictureBox _ProgressIndicator;
        private System.Windows.Forms.Button _ButtonHelp;
        private System.Windows.Forms.CheckBox _CheckBoxSaveForLocal;
        private System.ComponentModel.Container components;

        private bool _AllowMaintenance;

        /// <summary>
        /// Set by SetListBox. Keys are the titles shown in the list, and values are descriptions
        /// that are turned into text with ToString when a title is selected.
        /// </summary>
        private System.Collections.Hashtable _UpdateList;
        private NativeResourceReader _ResourceReader;
        /// <summary>
        /// Both bitmaps are loaded once in the constructor and swapped into _ProgressIndicator
        /// rather than recreated. Dispose releases them.
        /// </summary>
        private Bitmap _ProgressStopped;
        private Bitmap _ProgressGoing;

        /// <summary>
        /// Receives the checked titles when Update is clicked.
        /// </summary>
        public event UpdateListEvent UpdateClicked;
        /// <summary>
        /// Receives the new state of the save-for-local-installation box.
        /// </summary>
        public event BooleanEvent SaveForLocalChanged;

        /// <summary>
        /// Calls the Windows HTML Help API. Command 0 is HH_DISPLAY_TOPIC, which opens the topic
        /// named in data inside the given .chm file.
        /// </summary>
        [DllImport("hhctrl.ocx")] private static extern bool HtmlHelp(IntPtr handle, string file, int command, string data);

        public UpdateListForm( NativeResourceReader resourceReader ) {
            _ResourceReader = resourceReader;

            // If the manifest resource name is not found, GetManifestResourceStream returns null
            // and the Bitmap constructor throws, so construction of the form fails.
            _ProgressStopped = new Bitmap( GetType().Assembly.GetManifestResourceStream( "UpdateManager.images.Stationary-X.bmp") );
            _ProgressGoing = new Bitmap( GetType().Assembly.GetManifestResourceStream( "UpdateManager.images.Rotating-X.gif") );

            // InitializeComponent must run first, because InitializeLocal and the label
            // assignments below use the controls it creates.
            InitializeComponent();
            InitializeLocal();

            Text = _ResourceReader.GetString( ( int )LocalizedString.LabelMastercamUpdateManagerTitle );
            _LabelAvailableUpdates.Text = _ResourceReader.GetString( ( int )LocalizedString.LabelUpdatesHeader );
            _LabelUpdateDetails.Text = _ResourceReader.GetString( ( int )LocalizedString.LabelUpdatesDetails );
            _CheckBoxSaveForLocal.Text = _ResourceReader.GetString( ( int )LocalizedString.LabelSaveUpdates );
        }

        private void InitializeLocal() {
            ComponentResourceManager componentManager = new System.ComponentModel.ComponentResourceManager( typeof( UpdateListForm ) );
            // The images are reloaded from the form's resources rather than reused from the
            // buttons, so that these copies can be made transparent and put back.
            Bitmap updateImage = ( System.Drawing.Bitmap )componentManager.GetObject( "_ButtonUpdate.Image" );
            Bitmap closeImage = ( System.Drawing.Bitmap )componentManager.GetObject( "_ButtonClose.Image" );
            Bitmap helpImage = ( System.Drawing.Bitmap )componentManager.GetObject( "_ButtonHelp.Image" );

            // Without an argument, MakeTransparent treats the colour of the bottom-left pixel as
            // transparent.
            updateImage.MakeTransparent();
            closeImage.MakeTransparent();
            helpImage.MakeTransparent();

            _ButtonUpdate.Image = updateImage;
            _ButtonClose.Image = closeImage;
            _ButtonHelp.Image = helpImage;
        }

        public bool IsMaintenanceMode {
            get {
                return _AllowMaintenance;
            }
            set {
                _AllowMaintenance = value;
            }
        }

        /// <summary>
        /// Items are appended without clearing the list first, so a second call adds duplicates.
        /// Because Hashtable keys have no defined order, the list order is arbitrary. Keys should
        /// be strings, since the description lookup later indexes the table by the item's text.
        /// </summary>
        public void SetListBox(Hashtable titlesAndDescriptions) {
            _UpdateList = titlesAndDescriptions;

            foreach( object updateTitle in _UpdateList.Keys ) {
                _UpdateListBox.Items.Add( updateTitle.ToString(), CheckState.Unchecked );
            }
        }

        public void CancelUpdates() {
            // Each uncheck raises ItemCheck. The button state is then set directly afterwards,
            // whatever the handler did.
            for( int i = 0; i < _UpdateListBox.Items.Count; i++ ) {
                _UpdateListBox.SetItemCheckState( i, System.Windows.Forms.CheckState.Unchecked );
            }
            DisableUpdateButton();
            EnableCloseButton();
        }

        public void DisplayDownloadStarted(string updateTitle) {
            DisableUpdateButton();
            DisableCloseButton();
            StartProgressIndicator();
            _ActivityLabel.Text = "Initializing Download of " + updateTitle;
        }

        public void DisplayDownloadProgessed(string updateTitle, string timeRemaining) {
            _ActivityLabel.Text = "Downloading " + updateTitle + ": " + timeRemaining;
        }

        /// <summary>
        /// The title must equal a list item. IndexOf returns -1 otherwise, and RemoveAt(-1)
        /// throws.
        /// </summary>
        public void DisplayDownloadCompleted(string updateTitle) {
            int itemIndex = _UpdateListBox.Items.IndexOf( updateTitle );
            _UpdateListBox.Items.RemoveAt( itemIndex );
            _UpdateListBox.EndUpdate();
            EnableCloseButton();
            StopProgressIndicator();
            _ActivityLabel.Text = "Download of " + updateTitle + " completed.";
        }

        public void DisplayInstallStarted(string updateTitle) {
            StartProgressIndicator();
            DisableCloseButton();
            _ActivityLabel.Text = "Installing " + updateTitle;
        }

        public void DisplayInstallCompleted(string updateTitle) {
            DisableUpdateButton();
            EnableCloseButton();
            StopProgressIndicator();
            _ActivityLabel.Text = "Installation of " + updateTitle + " complete.";
            // Clearing the description ensures that text for an update that is now installed is no
            // longer shown.
            _UpdateDescriptionRichTextBox.Text = "";
        }

//
// non-public methods
//
        private void EnableUpdateButton() {
            _ButtonUpdate.Enabled = true;
            _ButtonUpdate.ForeColor = System.Drawing.Color.Black;
        }
        private void DisableUpdateButton() {
            _ButtonUpdate.Enabled = false;
            _ButtonUpdate.ForeColor = System.Drawing.Color.DimGray;
        }
        private void EnableCloseButton() {
            _ButtonClose.Enabled = true;
            _ButtonClose.ForeColor = System.Drawing.Color.Black;
        }
        private void DisableCloseButton() {
            _ButtonClose.Enabled = false;
            _ButtonClose.ForeColor = System.Drawing.Color.DimGray;
        }
        private void DisableLocalUpdateCheckBox() {
            _CheckBoxSaveForLocal.Enabled = false;
            _CheckBoxSaveForLocal.ForeColor = System.Drawing.Color.DimGray;
        }
        private void StartProgressIndicator() {
            _ProgressIndicator.Image = _ProgressGoing;
        }
        private void StopProgressIndicator() {
            _ProgressIndicator.Image = _ProgressStopped;
        }

        private void _CheckBoxSaveForLocal_CheckedChanged(object sender, System.EventArgs e) {
            if( null != SaveForLocalChanged ) {
                // This is also raised when Checked is changed in code, not only when the user
                // clicks.
                SaveForLocalChanged( _CheckBoxSaveForLocal.Checked );
            }
        }

        private void SelectedIndexChangedEventHandler(object sender, System.EventArgs e) {
            // With no selection the details box is emptied. With several selections it shows a
            // localized notice instead of one description.
            if( _UpdateListBox.SelectedIndices.Count < 1 ) {
                _UpdateDescriptionRichTextBox.Text = "";
                return;
            }
            if( _UpdateListBox.SelectedIndices.Count > 1 ) {
                _UpdateDescriptionRichTextBox.ForeColor = System.Drawing.Color.DimGray;
                _UpdateDescriptionRichTextBox.Text = _ResourceReader.GetString( (int)LocalizedString.TextMultipleItemsSelected );
                return;
            }
            string updateTitle = _UpdateListBox.Items[_UpdateListBox.SelectedIndex].ToString();
            // If the title is not a key in _UpdateList, the indexer returns null and ToString
            // throws.
            string updateDetails = _UpdateList[ updateTitle ].ToString();
            // Converts the two markup tags to line breaks, for example "A<br>B<p>C" becomes "A",
            // "B", a blank line and then "C".
            updateDetails = updateDetails.Replace( "<br>", "\n" )
                                         .Replace( "<p>", "\n\n" );

            _UpdateDescriptionRichTextBox.ForeColor = System.Drawing.Color.Black;
            _UpdateDescriptionRichTextBox.Text = updateDetails;
        }

        private void ItemCheckedEventHandler(object sender, System.Windows.Forms.ItemCheckEventArgs e) {
            // ItemCheck fires before the state changes, so CheckedItems still counts the item
            // being unchecked. A count of 1 therefore means the last checked item is being
            // cleared.
            if( e.NewValue == CheckState.Unchecked ) {
                if( _UpdateListBox.CheckedItems.Count == 1 ) {
                    DisableUpdateButton();
                }
                return;
            }
            EnableUpdateButton();
        }

        public delegate void UpdateListEvent( Queue updateQueue );
        private void ButtonCloseClickEventHandler(object sender, System.EventArgs e) {
            Close();
        }

        private void ButtonUpdateClickEventHandler(object sender, System.EventArgs e) {
            Queue updateQueue = new Queue();

            // CheckedIndices runs in ascending index order, so the queue follows the on-screen
            // list order from top to bottom.
            foreach( int checkedIndex in _UpdateListBox.CheckedIndices ) {
                string updateTitle = _UpdateListBox.Items[ checkedIndex ].ToString();
                updateQueue.Enqueue( updateTitle );
            }

            DisableUpdateButton();
            DisableCloseButton();
            // The save-for-local box is disabled once the update starts, and nothing in this form
            // enables it again. Its value is therefore fixed for the rest of the run.
            DisableLocalUpdateCheckBox();

            if( null != UpdateClicked ) {
                UpdateClicked( updateQueue );
            }
        }

        /// <summary>
        /// Windows turns F1 into HelpRequested by itself; Mono's Windows Forms does not, so F1 is
        /// raised as HelpRequested here.
        /// </summary>
        protected override bool ProcessCmdKey( ref Message msg, Keys keyData ) {
            if( Keys.F1 == keyData ) {
                // Returning true marks the key as handled, so it is not passed on to base key
                // processing.
                OnHelpRequested( new HelpEventArgs( MousePosition ) );
                return true;
            }
            return base.ProcessCmdKey( ref msg, keyData );
        }

        private void HelpRequestedEventHandler(object sender, System.Windows.Forms.HelpEventArgs hlpEvent) {
            _ButtonHelp_Click( sender, hlpEvent );
            // Marking the event handled stops it from being passed on to parent controls.
            hlpEvent.Handled = true;
        }

        private void _ButtonHelp_Click(object sender, System.EventArgs e) {
            // The .chm path is relative, and the data argument names the topic page inside that
            // file.
            HtmlHelp( Handle, "help\\Update_Manager.chm", 0, @"UpdateManager/Update_Manager_dialog_box.htm" );
        }

        /// <summary>
        /// The images assigned here are replaced by InitializeLocal with transparent copies once
        /// this method returns.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateListForm));
            this._UpdateListBox = new System.Windows.Forms.CheckedListBox();
            this._LabelAvailableUpdates = new System.Windows.Forms.Label();
            this._LabelUpdateDetails = new System.Windows.Forms.Label();
            this._ActivityLabel = new System.Windows.Forms.Label();
            this._ButtonUpdate = new System.Windows.Forms.Button();
            this._ButtonClose = new System.Windows.Forms.Button();
            this._UpdateDescriptionRichTextBox = new System.Windows.Forms.RichTextBox();
            this._ProgressIndicator = new System.Windows.Forms.PictureBox();
            this._ButtonHelp = new System.Windows.Forms.Button();
            this._CheckBoxSaveForLocal = new System.Windows.Forms.CheckBox();
            ( (System.ComponentModel.ISupportInitialize)( this._ProgressIndicator ) ).BeginInit();
            this.SuspendLayout();
            // 
            // _UpdateListBox
            // 
            this._UpdateListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._UpdateListBox.CheckOnClick = true;
            this._UpdateListBox.Location = new System.Drawing.Point(16, 32);
            this._UpdateListBox.Name = "_UpdateListBox";
            this._UpdateListBox.Size = new System.Drawing.Size(448, 315);
            this._UpdateListBox.TabIndex = 0;
            this._UpdateListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckedEventHandler);
            this._UpdateListBox.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChangedEventHandler);
            // 
            // _LabelAvailableUpdates
            // 
            this._LabelAvailableUpdates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ));
            this._LabelAvailableUpdates.Location = new System.Drawing.Point(16, 8);
            this._LabelAvailableUpdates.Name = "_LabelAvailableUpdates";
            this._LabelAvailableUpdates.Size = new System.Drawing.Size(448, 16);
            this._LabelAvailableUpdates.TabIndex = 1;
            // 
            // _LabelUpdateDetails
            // 
            this._LabelUpdateDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ));
            this._LabelUpdateDetails.Location = new System.Drawing.Point(16, 368);
            this._LabelUpdateDetails.Name = "_LabelUpdateDetails";
            this._LabelUpdateDetails.Size = new System.Drawing.Size(448, 16);
            this._LabelUpdateDetails.TabIndex = 2;
            // 
            // _ActivityLabel
            // 
            this._ActivityLabel.Location = new System.Drawing.Point(56, 488);
            this._ActivityLabel.Name = "_ActivityLabel";
            this._ActivityLabel.Size = new System.Drawing.Size(408, 32);
            this._ActivityLabel.TabIndex = 3;
            // 
            // _ButtonUpdate
            // 
            this._ButtonUpdate.Enabled = false;
            this._ButtonUpdate.Image = ( (System.Drawing.Image)( resources.GetObject("_ButtonUpdate.Image") ) );
            this._ButtonUpdate.Location = new System.Drawing.Point(280, 560);
            this._ButtonUpdate.Name = "_ButtonUpdate";
            this._ButtonUpdate.Size = new System.Drawing.Size(56, 32);
            this._ButtonUpdate.TabIndex = 4;
            this._ButtonUpdate.Click += new System.EventHandler(this.ButtonUpdateClickEventHandler);
            // 
            // _ButtonClose
            // 
            this._ButtonClose.Image = ( (System.Drawing.Image)( resources.GetObject("_ButtonClose.Image") ) );
            this._ButtonClose.Location = new System.Drawing.Point(344, 560);
            this._ButtonClose.Name = "_ButtonClose";
            this._ButtonClose.Size = new System.Drawing.Size(56, 32);
            this._ButtonClose.TabIndex = 5;
            this._ButtonClose.Click += new System.EventHandler(this.ButtonCloseClickEventHandler);
            // 
            // _UpdateDescriptionRichTextBox
            // 
            this._UpdateDescriptionRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._UpdateDescriptionRichTextBox.Location = new System.Drawing.Point(16, 392);
            this._UpdateDescriptionRichTextBox.Name = "_UpdateDescriptionRichTextBox";
            this._UpdateDescriptionRichTextBox.Size = new System.Drawing.Size(448, 88);
            this._UpdateDescriptionRichTextBox.TabIndex = 6;
            this._UpdateDescriptionRichTextBox.Text = "";
            // 
            // _ProgressIndicator
            // 
            this._ProgressIndicator.Image = ( (System.Drawing.Image)( resources.GetObject("_ProgressIndicator.Image") ) );
            this._ProgressIndicator.Location = new System.Drawing.Point(16, 488);
            this._ProgressIndicator.Name = "_ProgressIndicator";
            this._ProgressIndicator.Size = new System.Drawing.Size(24, 24);
            this._ProgressIndicator.TabIndex = 7;
            this._ProgressIndicator.TabStop = false;
            // 
            // _ButtonHelp
            // 
            this._ButtonHelp.Image = ( (System.Drawing.Image)( resources.GetObject("_ButtonHelp.Image") ) );
            this._ButtonHelp.Location = new System.Drawing.Point(408, 560);
            this._ButtonHelp.Name = "_ButtonHelp";
            this._ButtonHelp.Size = new System.Drawing.Size(56, 32);
            this._ButtonHelp.TabIndex = 8;
            this._ButtonHelp.Click += new System.EventHandler(this._ButtonHelp_Click);
            // 
            // _CheckBoxSaveForLocal
            // 
            this._CheckBoxSaveForLocal.Location = new System.Drawing.Point(16, 520);
            this._CheckBoxSaveForLocal.Name = "_CheckBoxSaveForLocal";
            this._CheckBoxSaveForLocal.Size = new System.Drawing.Size(448, 24);
            this._CheckBoxSaveForLocal.TabIndex = 9;
            this._CheckBoxSaveForLocal.CheckedChanged += new System.EventHandler(this._CheckBoxSaveForLocal_CheckedChanged);
            // 
            // UpdateListForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(474, 608);
            this.Controls.Add(this._CheckBoxSaveForLocal);
            this.Controls.Add(this._ButtonHelp);
            this.Controls.Add(this._ProgressIndicator);
            this.Controls.Add(this._UpdateDescriptionRichTextBox);
            this.Controls.Add(this._ButtonClose);
            this.Controls.Add(this._ButtonUpdate);
            this.Controls.Add(this._ActivityLabel);
            this.Controls.Add(this._LabelUpdateDetails);
            this.Controls.Add(this._LabelAvailableUpdates);
            this.Controls.Add(this._UpdateListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject("$this.Icon") ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateListForm";
            this.TransparencyKey = System.Drawing.Color.Silver;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HelpRequestedEventHandler);
            ( (System.ComponentModel.ISupportInitialize)( this._ProgressIndicator ) ).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // Managed objects, including the two progress bitmaps, are released only on an
            // explicit dispose. The base class is always called last.
            if( disposing ) {
                if( components != null ) {
                    components.Dispose();
                }
                _ProgressStopped.Dispose();
                _ProgressGoing.Dispose();
            }
            base.Dispose( disposing );
        }

        public delegate void ListBoxEvent( string parameter );
        public delegate void InterfaceEvent();
        /// <summary>
        /// The delegate type of SaveForLocalChanged. It carries the new Checked value of the check
        /// box.
        /// </summary>
        public delegate void BooleanEvent( bool booleanValue );

    }
}
