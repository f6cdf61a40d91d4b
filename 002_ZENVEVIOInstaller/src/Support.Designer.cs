namespace ZENVEVIO_Installer
{
    partial class Support
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button _fernwartung;
        private System.Windows.Forms.Button _instManual;
        private System.Windows.Forms.Button _website;
        private System.Windows.Forms.Label _telephone;
        private System.Windows.Forms.Label _version;
        private System.Windows.Forms.Label _copyright;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Support));
            this._fernwartung = new System.Windows.Forms.Button();
            this._instManual = new System.Windows.Forms.Button();
            this._website = new System.Windows.Forms.Button();
            this._telephone = new System.Windows.Forms.Label();
            this._version = new System.Windows.Forms.Label();
            this._copyright = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _fernwartung
            // 
            this._fernwartung.Enabled = false;
            this._fernwartung.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._fernwartung.Location = new System.Drawing.Point(12, 67);
            this._fernwartung.Name = "_fernwartung";
            this._fernwartung.Size = new System.Drawing.Size(211, 40);
            this._fernwartung.TabIndex = 0;
            this._fernwartung.Text = "Fernwartung starten";
            this._fernwartung.UseVisualStyleBackColor = true;
            this._fernwartung.Click += new System.EventHandler(this._fernwartung_Click);
            // 
            // _instManual
            // 
            this._instManual.Enabled = false;
            this._instManual.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._instManual.Location = new System.Drawing.Point(12, 12);
            this._instManual.Name = "_instManual";
            this._instManual.Size = new System.Drawing.Size(211, 40);
            this._instManual.TabIndex = 1;
            this._instManual.Text = "Installationshandbuch";
            this._instManual.UseVisualStyleBackColor = true;
            this._instManual.Click += new System.EventHandler(this._instManual_Click);
            // 
            // _website
            // 
            this._website.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._website.Location = new System.Drawing.Point(12, 122);
            this._website.Name = "_website";
            this._website.Size = new System.Drawing.Size(211, 40);
            this._website.TabIndex = 2;
            this._website.Text = "Website";
            this._website.UseVisualStyleBackColor = true;
            this._website.Click += new System.EventHandler(this._website_Click);
            // 
            // _telephone
            // 
            this._telephone.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._telephone.Location = new System.Drawing.Point(12, 177);
            this._telephone.Name = "_telephone";
            this._telephone.Size = new System.Drawing.Size(211, 40);
            this._telephone.TabIndex = 3;
            this._telephone.Text = "Telefon Support:\r\n+49 30 5550-100";
            this._telephone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _version
            // 
            this._version.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._version.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._version.Location = new System.Drawing.Point(2, 234);
            this._version.Name = "_version";
            this._version.Size = new System.Drawing.Size(232, 15);
            this._version.TabIndex = 4;
            this._version.Text = "Version: v0.99";
            this._version.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _copyright
            // 
            this._copyright.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._copyright.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._copyright.Location = new System.Drawing.Point(0, 255);
            this._copyright.Name = "_copyright";
            this._copyright.Size = new System.Drawing.Size(235, 15);
            this._copyright.TabIndex = 5;
            this._copyright.Text = "© Zenledex GmbH || 1973 - {0} ©";
            this._copyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Support
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(235, 270);
            this.Controls.Add(this._copyright);
            this.Controls.Add(this._version);
            this.Controls.Add(this._telephone);
            this.Controls.Add(this._website);
            this.Controls.Add(this._instManual);
            this.Controls.Add(this._fernwartung);
            this.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Support";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Support || Zenledex GmbH";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
