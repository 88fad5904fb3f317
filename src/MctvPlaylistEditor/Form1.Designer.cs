namespace MctvPlaylistEditor
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCsvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xspfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m3uToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tanoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simplicityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recServToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.atvlistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.xspfToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m3uToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tanoToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.simplicityToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.recServToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.atvlistToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.groupsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.playToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.optionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ipPrefixLabel = new System.Windows.Forms.Label();
            this.ipPrefixTextBox = new System.Windows.Forms.TextBox();
            this.extensionLabel = new System.Windows.Forms.Label();
            this.extensionComboBox = new System.Windows.Forms.ComboBox();
            this.chanInTitleCheckBox = new System.Windows.Forms.CheckBox();
            this.playlistNameLabel = new System.Windows.Forms.Label();
            this.playlistNameTextBox = new System.Windows.Forms.TextBox();
            this.scanPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.nicLabel = new System.Windows.Forms.Label();
            this.nicComboBox = new System.Windows.Forms.ComboBox();
            this.firstAddressLabel = new System.Windows.Forms.Label();
            this.firstAddressTextBox = new System.Windows.Forms.TextBox();
            this.lastAddressLabel = new System.Windows.Forms.Label();
            this.lastAddressTextBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.timeoutTextBox = new System.Windows.Forms.TextBox();
            this.scanButton = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.channelGridView = new System.Windows.Forms.DataGridView();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.scanPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.playToolStripMenuItem});
            this.menuStrip.Name = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importExcelToolStripMenuItem,
            this.importCsvToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // importExcelToolStripMenuItem
            // 
            this.importExcelToolStripMenuItem.Name = "importExcelToolStripMenuItem";
            this.importExcelToolStripMenuItem.Text = "Import from &Excel...";
            this.importExcelToolStripMenuItem.Click += new System.EventHandler(this.importExcelToolStripMenuItem_Click);
            // 
            // importCsvToolStripMenuItem
            // 
            this.importCsvToolStripMenuItem.Name = "importCsvToolStripMenuItem";
            this.importCsvToolStripMenuItem.Text = "Import from &CSV...";
            this.importCsvToolStripMenuItem.Click += new System.EventHandler(this.importCsvToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xspfToolStripMenuItem,
            this.m3uToolStripMenuItem,
            this.tanoToolStripMenuItem,
            this.simplicityToolStripMenuItem,
            this.recServToolStripMenuItem,
            this.atvlistToolStripMenuItem,
            this.groupsToolStripMenuItem});
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Text = "&Export";
            // 
            // xspfToolStripMenuItem
            // 
            this.xspfToolStripMenuItem.Name = "xspfToolStripMenuItem";
            this.xspfToolStripMenuItem.Text = "&XSPF...";
            this.xspfToolStripMenuItem.Click += new System.EventHandler(this.xspfToolStripMenuItem_Click);
            // 
            // m3uToolStripMenuItem
            // 
            this.m3uToolStripMenuItem.Name = "m3uToolStripMenuItem";
            this.m3uToolStripMenuItem.Text = "&M3U...";
            this.m3uToolStripMenuItem.Click += new System.EventHandler(this.m3uToolStripMenuItem_Click);
            // 
            // tanoToolStripMenuItem
            // 
            this.tanoToolStripMenuItem.Name = "tanoToolStripMenuItem";
            this.tanoToolStripMenuItem.Text = "M3U for &Tano...";
            this.tanoToolStripMenuItem.Click += new System.EventHandler(this.tanoToolStripMenuItem_Click);
            // 
            // simplicityToolStripMenuItem
            // 
            this.simplicityToolStripMenuItem.Name = "simplicityToolStripMenuItem";
            this.simplicityToolStripMenuItem.Text = "&JavaScript (Simplicity)...";
            this.simplicityToolStripMenuItem.Click += new System.EventHandler(this.simplicityToolStripMenuItem_Click);
            // 
            // recServToolStripMenuItem
            // 
            this.recServToolStripMenuItem.Name = "recServToolStripMenuItem";
            this.recServToolStripMenuItem.Text = "JavaScript (&recording server)...";
            this.recServToolStripMenuItem.Click += new System.EventHandler(this.recServToolStripMenuItem_Click);
            // 
            // atvlistToolStripMenuItem
            // 
            this.atvlistToolStripMenuItem.Name = "atvlistToolStripMenuItem";
            this.atvlistToolStripMenuItem.Text = "&Atvlist...";
            this.atvlistToolStripMenuItem.Click += new System.EventHandler(this.atvlistToolStripMenuItem_Click);
            // 
            // groupsToolStripMenuItem
            // 
            this.groupsToolStripMenuItem.Name = "groupsToolStripMenuItem";
            this.groupsToolStripMenuItem.Text = "&Groups XML...";
            this.groupsToolStripMenuItem.Click += new System.EventHandler(this.groupsToolStripMenuItem_Click);
            // 
            // playToolStripMenuItem
            // 
            this.playToolStripMenuItem.Name = "playToolStripMenuItem";
            this.playToolStripMenuItem.Text = "&Play";
            this.playToolStripMenuItem.Click += new System.EventHandler(this.playToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xspfToolStripButton,
            this.m3uToolStripButton,
            this.tanoToolStripButton,
            this.simplicityToolStripButton,
            this.recServToolStripButton,
            this.atvlistToolStripButton,
            this.groupsToolStripButton,
            this.playToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // xspfToolStripButton
            // 
            this.xspfToolStripButton.Image = global::MctvPlaylistEditor.Properties.Resources.xspflogo;
            this.xspfToolStripButton.Name = "xspfToolStripButton";
            this.xspfToolStripButton.Text = "XSPF";
            this.xspfToolStripButton.Click += new System.EventHandler(this.xspfToolStripMenuItem_Click);
            // 
            // m3uToolStripButton
            // 
            this.m3uToolStripButton.Image = global::MctvPlaylistEditor.Properties.Resources.m3u;
            this.m3uToolStripButton.Name = "m3uToolStripButton";
            this.m3uToolStripButton.Text = "M3U";
            this.m3uToolStripButton.Click += new System.EventHandler(this.m3uToolStripMenuItem_Click);
            // 
            // tanoToolStripButton
            // 
            this.tanoToolStripButton.Name = "tanoToolStripButton";
            this.tanoToolStripButton.Text = "Tano";
            this.tanoToolStripButton.Click += new System.EventHandler(this.tanoToolStripMenuItem_Click);
            // 
            // simplicityToolStripButton
            // 
            this.simplicityToolStripButton.Image = global::MctvPlaylistEditor.Properties.Resources.si;
            this.simplicityToolStripButton.Name = "simplicityToolStripButton";
            this.simplicityToolStripButton.Text = "Simplicity";
            this.simplicityToolStripButton.Click += new System.EventHandler(this.simplicityToolStripMenuItem_Click);
            // 
            // recServToolStripButton
            // 
            this.recServToolStripButton.Image = global::MctvPlaylistEditor.Properties.Resources.recsrv;
            this.recServToolStripButton.Name = "recServToolStripButton";
            this.recServToolStripButton.Text = "Recording server";
            this.recServToolStripButton.Click += new System.EventHandler(this.recServToolStripMenuItem_Click);
            // 
            // atvlistToolStripButton
            // 
            this.atvlistToolStripButton.Image = global::MctvPlaylistEditor.Properties.Resources.aditeya;
            this.atvlistToolStripButton.Name = "atvlistToolStripButton";
            this.atvlistToolStripButton.Text = "Atvlist";
            this.atvlistToolStripButton.Click += new System.EventHandler(this.atvlistToolStripMenuItem_Click);
            // 
            // groupsToolStripButton
            // 
            this.groupsToolStripButton.Name = "groupsToolStripButton";
            this.groupsToolStripButton.Text = "Groups";
            this.groupsToolStripButton.Click += new System.EventHandler(this.groupsToolStripMenuItem_Click);
            // 
            // playToolStripButton
            // 
            this.playToolStripButton.Image = global::MctvPlaylistEditor.Properties.Resources.film;
            this.playToolStripButton.Name = "playToolStripButton";
            this.playToolStripButton.Text = "Play";
            this.playToolStripButton.Click += new System.EventHandler(this.playToolStripMenuItem_Click);
            // 
            // optionsPanel
            // 
            this.optionsPanel.AutoSize = true;
            this.optionsPanel.Controls.Add(this.ipPrefixLabel);
            this.optionsPanel.Controls.Add(this.ipPrefixTextBox);
            this.optionsPanel.Controls.Add(this.extensionLabel);
            this.optionsPanel.Controls.Add(this.extensionComboBox);
            this.optionsPanel.Controls.Add(this.chanInTitleCheckBox);
            this.optionsPanel.Controls.Add(this.playlistNameLabel);
            this.optionsPanel.Controls.Add(this.playlistNameTextBox);
            this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.optionsPanel.Name = "optionsPanel";
            // 
            // ipPrefixLabel
            // 
            this.ipPrefixLabel.AutoSize = true;
            this.ipPrefixLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.ipPrefixLabel.Name = "ipPrefixLabel";
            this.ipPrefixLabel.Text = "IP prefix:";
            // 
            // ipPrefixTextBox
            // 
            this.ipPrefixTextBox.Name = "ipPrefixTextBox";
            this.ipPrefixTextBox.Size = new System.Drawing.Size(90, 20);
            // 
            // extensionLabel
            // 
            this.extensionLabel.AutoSize = true;
            this.extensionLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.extensionLabel.Name = "extensionLabel";
            this.extensionLabel.Text = "XSPF extension:";
            // 
            // extensionComboBox
            // 
            this.extensionComboBox.DisplayMember = "Name";
            this.extensionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.extensionComboBox.Size = new System.Drawing.Size(150, 21);
            this.extensionComboBox.Name = "extensionComboBox";
            // 
            // chanInTitleCheckBox
            // 
            this.chanInTitleCheckBox.AutoSize = true;
            this.chanInTitleCheckBox.Name = "chanInTitleCheckBox";
            this.chanInTitleCheckBox.Text = "Number in M3U title";
            // 
            // playlistNameLabel
            // 
            this.playlistNameLabel.AutoSize = true;
            this.playlistNameLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.playlistNameLabel.Name = "playlistNameLabel";
            this.playlistNameLabel.Text = "Tano playlist:";
            // 
            // playlistNameTextBox
            // 
            this.playlistNameTextBox.Name = "playlistNameTextBox";
            this.playlistNameTextBox.Size = new System.Drawing.Size(90, 20);
            // 
            // scanPanel
            // 
            this.scanPanel.AutoSize = true;
            this.scanPanel.Controls.Add(this.nicLabel);
            this.scanPanel.Controls.Add(this.nicComboBox);
            this.scanPanel.Controls.Add(this.firstAddressLabel);
            this.scanPanel.Controls.Add(this.firstAddressTextBox);
            this.scanPanel.Controls.Add(this.lastAddressLabel);
            this.scanPanel.Controls.Add(this.lastAddressTextBox);
            this.scanPanel.Controls.Add(this.portLabel);
            this.scanPanel.Controls.Add(this.portTextBox);
            this.scanPanel.Controls.Add(this.timeoutLabel);
            this.scanPanel.Controls.Add(this.timeoutTextBox);
            this.scanPanel.Controls.Add(this.scanButton);
            this.scanPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.scanPanel.Name = "scanPanel";
            // 
            // nicLabel
            // 
            this.nicLabel.AutoSize = true;
            this.nicLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.nicLabel.Name = "nicLabel";
            this.nicLabel.Text = "Card:";
            // 
            // nicComboBox
            // 
            this.nicComboBox.DisplayMember = "Name";
            this.nicComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nicComboBox.Size = new System.Drawing.Size(150, 21);
            this.nicComboBox.Name = "nicComboBox";
            // 
            // firstAddressLabel
            // 
            this.firstAddressLabel.AutoSize = true;
            this.firstAddressLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.firstAddressLabel.Name = "firstAddressLabel";
            this.firstAddressLabel.Text = "From:";
            // 
            // firstAddressTextBox
            // 
            this.firstAddressTextBox.Name = "firstAddressTextBox";
            this.firstAddressTextBox.Size = new System.Drawing.Size(90, 20);
            this.firstAddressTextBox.Text = "239.1.1.1";
            // 
            // lastAddressLabel
            // 
            this.lastAddressLabel.AutoSize = true;
            this.lastAddressLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.lastAddressLabel.Name = "lastAddressLabel";
            this.lastAddressLabel.Text = "To:";
            // 
            // lastAddressTextBox
            // 
            this.lastAddressTextBox.Name = "lastAddressTextBox";
            this.lastAddressTextBox.Size = new System.Drawing.Size(90, 20);
            this.lastAddressTextBox.Text = "239.1.1.10";
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.portLabel.Name = "portLabel";
            this.portLabel.Text = "Port:";
            // 
            // portTextBox
            // 
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(90, 20);
            this.portTextBox.Text = "1234";
            // 
            // timeoutLabel
            // 
            this.timeoutLabel.AutoSize = true;
            this.timeoutLabel.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.timeoutLabel.Name = "timeoutLabel";
            this.timeoutLabel.Text = "Timeout (ms):";
            // 
            // timeoutTextBox
            // 
            this.timeoutTextBox.Name = "timeoutTextBox";
            this.timeoutTextBox.Size = new System.Drawing.Size(90, 20);
            this.timeoutTextBox.Text = "3000";
            // 
            // scanButton
            // 
            this.scanButton.AutoSize = true;
            this.scanButton.Name = "scanButton";
            this.scanButton.Text = "Scan";
            this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Name = "statusStrip";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Text = "Ready";
            // 
            // channelGridView
            // 
            this.channelGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channelGridView.Name = "channelGridView";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 560);
            this.Controls.Add(this.channelGridView);
            this.Controls.Add(this.scanPanel);
            this.Controls.Add(this.optionsPanel);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Form1";
            this.Text = "Multicast playlist editor";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.scanPanel.ResumeLayout(false);
            this.scanPanel.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importCsvToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xspfToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m3uToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tanoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simplicityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recServToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem atvlistToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem playToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton xspfToolStripButton;
        private System.Windows.Forms.ToolStripButton m3uToolStripButton;
        private System.Windows.Forms.ToolStripButton tanoToolStripButton;
        private System.Windows.Forms.ToolStripButton simplicityToolStripButton;
        private System.Windows.Forms.ToolStripButton recServToolStripButton;
        private System.Windows.Forms.ToolStripButton atvlistToolStripButton;
        private System.Windows.Forms.ToolStripButton groupsToolStripButton;
        private System.Windows.Forms.ToolStripButton playToolStripButton;
        private System.Windows.Forms.FlowLayoutPanel optionsPanel;
        private System.Windows.Forms.Label ipPrefixLabel;
        private System.Windows.Forms.TextBox ipPrefixTextBox;
        private System.Windows.Forms.Label extensionLabel;
        private System.Windows.Forms.ComboBox extensionComboBox;
        private System.Windows.Forms.CheckBox chanInTitleCheckBox;
        private System.Windows.Forms.Label playlistNameLabel;
        private System.Windows.Forms.TextBox playlistNameTextBox;
        private System.Windows.Forms.FlowLayoutPanel scanPanel;
        private System.Windows.Forms.Label nicLabel;
        private System.Windows.Forms.ComboBox nicComboBox;
        private System.Windows.Forms.Label firstAddressLabel;
        private System.Windows.Forms.TextBox firstAddressTextBox;
        private System.Windows.Forms.Label lastAddressLabel;
        private System.Windows.Forms.TextBox lastAddressTextBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.TextBox portTextBox;
        private System.Windows.Forms.Label timeoutLabel;
        private System.Windows.Forms.TextBox timeoutTextBox;
        private System.Windows.Forms.Button scanButton;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.DataGridView channelGridView;
    }
}
