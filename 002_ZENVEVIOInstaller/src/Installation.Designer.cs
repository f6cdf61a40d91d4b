namespace ZENVEVIO_Installer
{
    partial class Installation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RichTextBox _info;
        private System.Windows.Forms.ComboBox _langBox;
        private System.Windows.Forms.CheckBox _allCD;
        private System.Windows.Forms.CheckBox _allCE;
        private System.Windows.Forms.CheckBox _allHDD;
        private System.Windows.Forms.DataGridView _grid;
        private System.Windows.Forms.Label _pathLabel;
        private System.Windows.Forms.TextBox _path;
        private System.Windows.Forms.Button _browse;
        private System.Windows.Forms.Label _codeLabel;
        private System.Windows.Forms.TextBox _code;
        private System.Windows.Forms.Button _codeApply;
        private System.Windows.Forms.CheckBox _createLink;
        private System.Windows.Forms.CheckBox _createLinkDesktop;
        private System.Windows.Forms.CheckBox _startBasis;
        private System.Windows.Forms.CheckBox _onlineUpdate;
        private System.Windows.Forms.ProgressBar _progress;
        private System.Windows.Forms.TextBox _log;
        private System.Windows.Forms.Button _support;
        private System.Windows.Forms.Button _install;
        private System.Windows.Forms.Button _cancel;
        private System.Windows.Forms.DataGridViewImageColumn _colIcon;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colName;
        private TextAndCheckBoxColumn _colCD;
        private TextAndCheckBoxColumn _colCE;
        private TextAndCheckBoxColumn _colHDD;
        private System.Windows.Forms.DataGridViewImageColumn _colPWCheck;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._info = new System.Windows.Forms.RichTextBox();
            this._langBox = new System.Windows.Forms.ComboBox();
            this._allCD = new System.Windows.Forms.CheckBox();
            this._allCE = new System.Windows.Forms.CheckBox();
            this._allHDD = new System.Windows.Forms.CheckBox();
            this._grid = new System.Windows.Forms.DataGridView();
            this._pathLabel = new System.Windows.Forms.Label();
            this._path = new System.Windows.Forms.TextBox();
            this._browse = new System.Windows.Forms.Button();
            this._codeLabel = new System.Windows.Forms.Label();
            this._code = new System.Windows.Forms.TextBox();
            this._codeApply = new System.Windows.Forms.Button();
            this._createLink = new System.Windows.Forms.CheckBox();
            this._createLinkDesktop = new System.Windows.Forms.CheckBox();
            this._startBasis = new System.Windows.Forms.CheckBox();
            this._onlineUpdate = new System.Windows.Forms.CheckBox();
            this._progress = new System.Windows.Forms.ProgressBar();
            this._log = new System.Windows.Forms.TextBox();
            this._support = new System.Windows.Forms.Button();
            this._install = new System.Windows.Forms.Button();
            this._cancel = new System.Windows.Forms.Button();
            this._colIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this._colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colCD = new TextAndCheckBoxColumn();
            this._colCE = new TextAndCheckBoxColumn();
            this._colHDD = new TextAndCheckBoxColumn();
            this._colPWCheck = new System.Windows.Forms.DataGridViewImageColumn();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _colIcon
            // 
            this._colIcon.DataPropertyName = "Icon";
            this._colIcon.Name = "_colIcon";
            this._colIcon.HeaderText = "";
            this._colIcon.Width = 24;
            this._colIcon.DefaultCellStyle.NullValue = null;
            // 
            // _colName
            // 
            this._colName.DataPropertyName = "Name";
            this._colName.Name = "_colName";
            this._colName.Width = 220;
            // 
            // _colCD
            // 
            this._colCD.DataPropertyName = "VersionCD";
            this._colCD.Name = "_colCD";
            this._colCD.Width = 120;
            // 
            // _colCE
            // 
            this._colCE.DataPropertyName = "VersionCE";
            this._colCE.Name = "_colCE";
            this._colCE.Width = 120;
            // 
            // _colHDD
            // 
            this._colHDD.DataPropertyName = "VersionHDD";
            this._colHDD.Name = "_colHDD";
            this._colHDD.Width = 120;
            // 
            // _colPWCheck
            // 
            this._colPWCheck.DataPropertyName = "PWCheck";
            this._colPWCheck.Name = "_colPWCheck";
            this._colPWCheck.HeaderText = "";
            this._colPWCheck.Width = 24;
            // 
            // _info
            // 
            this._info.Location = new System.Drawing.Point(12, 12);
            this._info.Name = "_info";
            this._info.Size = new System.Drawing.Size(600, 80);
            this._info.TabIndex = 0;
            this._info.ReadOnly = true;
            this._info.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._info.BackColor = System.Drawing.Color.White;
            this._info.TabStop = false;
            // 
            // _langBox
            // 
            this._langBox.Location = new System.Drawing.Point(620, 12);
            this._langBox.Name = "_langBox";
            this._langBox.Size = new System.Drawing.Size(128, 23);
            this._langBox.TabIndex = 1;
            this._langBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._langBox.SelectedIndexChanged += new System.EventHandler(this._langBox_SelectedIndexChanged);
            // 
            // _allCD
            // 
            this._allCD.Location = new System.Drawing.Point(256, 100);
            this._allCD.Name = "_allCD";
            this._allCD.Size = new System.Drawing.Size(120, 20);
            this._allCD.TabIndex = 2;
            this._allCD.Tag = "CD";
            this._allCD.Click += new System.EventHandler(this.SelectAll_Click);
            // 
            // _allCE
            // 
            this._allCE.Location = new System.Drawing.Point(376, 100);
            this._allCE.Name = "_allCE";
            this._allCE.Size = new System.Drawing.Size(120, 20);
            this._allCE.TabIndex = 3;
            this._allCE.Tag = "CE";
            this._allCE.Click += new System.EventHandler(this.SelectAll_Click);
            // 
            // _allHDD
            // 
            this._allHDD.Location = new System.Drawing.Point(496, 100);
            this._allHDD.Name = "_allHDD";
            this._allHDD.Size = new System.Drawing.Size(120, 20);
            this._allHDD.TabIndex = 4;
            this._allHDD.Tag = "HDD";
            this._allHDD.Click += new System.EventHandler(this.SelectAll_Click);
            // 
            // _grid
            // 
            this._grid.Location = new System.Drawing.Point(12, 125);
            this._grid.Name = "_grid";
            this._grid.Size = new System.Drawing.Size(736, 260);
            this._grid.TabIndex = 5;
            this._grid.AutoGenerateColumns = false;
            this._grid.AllowUserToAddRows = false;
            this._grid.AllowUserToDeleteRows = false;
            this._grid.AllowUserToResizeRows = false;
            this._grid.ReadOnly = true;
            this._grid.RowHeadersVisible = false;
            this._grid.BackgroundColor = System.Drawing.Color.White;
            this._grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this._grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this._colIcon, this._colName, this._colCD, this._colCE, this._colHDD, this._colPWCheck });
            this._grid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._grid_CellClick);
            // 
            // _pathLabel
            // 
            this._pathLabel.Location = new System.Drawing.Point(12, 395);
            this._pathLabel.Name = "_pathLabel";
            this._pathLabel.Size = new System.Drawing.Size(115, 20);
            this._pathLabel.TabIndex = 6;
            // 
            // _path
            // 
            this._path.Location = new System.Drawing.Point(130, 392);
            this._path.Name = "_path";
            this._path.Size = new System.Drawing.Size(520, 23);
            this._path.TabIndex = 7;
            this._path.Validated += new System.EventHandler(this._path_Validated);
            // 
            // _browse
            // 
            this._browse.Location = new System.Drawing.Point(658, 391);
            this._browse.Name = "_browse";
            this._browse.Size = new System.Drawing.Size(90, 25);
            this._browse.TabIndex = 8;
            this._browse.Click += new System.EventHandler(this._browse_Click);
            // 
            // _codeLabel
            // 
            this._codeLabel.Location = new System.Drawing.Point(12, 425);
            this._codeLabel.Name = "_codeLabel";
            this._codeLabel.Size = new System.Drawing.Size(115, 20);
            this._codeLabel.TabIndex = 9;
            // 
            // _code
            // 
            this._code.Location = new System.Drawing.Point(130, 422);
            this._code.Name = "_code";
            this._code.Size = new System.Drawing.Size(200, 23);
            this._code.TabIndex = 10;
            this._code.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            // 
            // _codeApply
            // 
            this._codeApply.Location = new System.Drawing.Point(340, 421);
            this._codeApply.Name = "_codeApply";
            this._codeApply.Size = new System.Drawing.Size(150, 25);
            this._codeApply.TabIndex = 11;
            this._codeApply.Click += new System.EventHandler(this._codeApply_Click);
            // 
            // _createLink
            // 
            this._createLink.Location = new System.Drawing.Point(12, 455);
            this._createLink.Name = "_createLink";
            this._createLink.Size = new System.Drawing.Size(180, 20);
            this._createLink.TabIndex = 12;
            this._createLink.Checked = true;
            // 
            // _createLinkDesktop
            // 
            this._createLinkDesktop.Location = new System.Drawing.Point(200, 455);
            this._createLinkDesktop.Name = "_createLinkDesktop";
            this._createLinkDesktop.Size = new System.Drawing.Size(180, 20);
            this._createLinkDesktop.TabIndex = 13;
            this._createLinkDesktop.Checked = true;
            // 
            // _startBasis
            // 
            this._startBasis.Location = new System.Drawing.Point(390, 455);
            this._startBasis.Name = "_startBasis";
            this._startBasis.Size = new System.Drawing.Size(180, 20);
            this._startBasis.TabIndex = 14;
            // 
            // _onlineUpdate
            // 
            this._onlineUpdate.Location = new System.Drawing.Point(578, 455);
            this._onlineUpdate.Name = "_onlineUpdate";
            this._onlineUpdate.Size = new System.Drawing.Size(170, 20);
            this._onlineUpdate.TabIndex = 15;
            // 
            // _progress
            // 
            this._progress.Location = new System.Drawing.Point(12, 485);
            this._progress.Name = "_progress";
            this._progress.Size = new System.Drawing.Size(736, 20);
            this._progress.TabIndex = 16;
            // 
            // _log
            // 
            this._log.Location = new System.Drawing.Point(12, 512);
            this._log.Name = "_log";
            this._log.Size = new System.Drawing.Size(736, 80);
            this._log.TabIndex = 17;
            this._log.Multiline = true;
            this._log.ReadOnly = true;
            this._log.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._log.BackColor = System.Drawing.Color.White;
            // 
            // _support
            // 
            this._support.Location = new System.Drawing.Point(12, 602);
            this._support.Name = "_support";
            this._support.Size = new System.Drawing.Size(110, 30);
            this._support.TabIndex = 18;
            this._support.Click += new System.EventHandler(this._support_Click);
            // 
            // _install
            // 
            this._install.Location = new System.Drawing.Point(522, 602);
            this._install.Name = "_install";
            this._install.Size = new System.Drawing.Size(110, 30);
            this._install.TabIndex = 19;
            this._install.Click += new System.EventHandler(this._install_Click);
            // 
            // _cancel
            // 
            this._cancel.Location = new System.Drawing.Point(638, 602);
            this._cancel.Name = "_cancel";
            this._cancel.Size = new System.Drawing.Size(110, 30);
            this._cancel.TabIndex = 20;
            this._cancel.Click += new System.EventHandler(this._cancel_Click);
            // 
            // Installation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(760, 644);
            this.Controls.Add(this._cancel);
            this.Controls.Add(this._install);
            this.Controls.Add(this._support);
            this.Controls.Add(this._log);
            this.Controls.Add(this._progress);
            this.Controls.Add(this._onlineUpdate);
            this.Controls.Add(this._startBasis);
            this.Controls.Add(this._createLinkDesktop);
            this.Controls.Add(this._createLink);
            this.Controls.Add(this._codeApply);
            this.Controls.Add(this._code);
            this.Controls.Add(this._codeLabel);
            this.Controls.Add(this._browse);
            this.Controls.Add(this._path);
            this.Controls.Add(this._pathLabel);
            this.Controls.Add(this._grid);
            this.Controls.Add(this._allHDD);
            this.Controls.Add(this._allCE);
            this.Controls.Add(this._allCD);
            this.Controls.Add(this._langBox);
            this.Controls.Add(this._info);
            this.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Installation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZENVEVIO Installation";
            this.Load += new System.EventHandler(this.Installation_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Installation_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Installation_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
