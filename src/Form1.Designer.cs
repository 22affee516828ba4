#pragma warning disable 1591

namespace FilesInventory
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newDirectoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewStringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearStringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtbxDir = new System.Windows.Forms.TextBox();
            this.dataGridViewDir = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.next20CatalogColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previous20CatalogColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDetailedLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewCat = new System.Windows.Forms.DataGridView();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.clearDatabasePathTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDir)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(433, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newDirectoryToolStripMenuItem,
            this.viewStringToolStripMenuItem,
            this.clearStringToolStripMenuItem,
            this.next20CatalogColumnToolStripMenuItem,
            this.previous20CatalogColumnToolStripMenuItem,
            this.showDetailedLogToolStripMenuItem,
            this.clearDatabasePathTableToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            // 
            // newDirectoryToolStripMenuItem
            // 
            this.newDirectoryToolStripMenuItem.Name = "newDirectoryToolStripMenuItem";
            this.newDirectoryToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newDirectoryToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.newDirectoryToolStripMenuItem.Text = "&New directory...";
            this.newDirectoryToolStripMenuItem.Click += new System.EventHandler(this.newDirectoryToolStripMenuItem_Click);
            // 
            // viewStringToolStripMenuItem
            // 
            this.viewStringToolStripMenuItem.Name = "viewStringToolStripMenuItem";
            this.viewStringToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.viewStringToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.viewStringToolStripMenuItem.Text = "&View directory list";
            this.viewStringToolStripMenuItem.Click += new System.EventHandler(this.viewStringToolStripMenuItem_Click);
            // 
            // clearStringToolStripMenuItem
            // 
            this.clearStringToolStripMenuItem.Name = "clearStringToolStripMenuItem";
            this.clearStringToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.clearStringToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.clearStringToolStripMenuItem.Text = "&Clear entered string";
            this.clearStringToolStripMenuItem.Click += new System.EventHandler(this.clearStringToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // txtbxDir
            // 
            this.txtbxDir.Location = new System.Drawing.Point(12, 29);
            this.txtbxDir.Name = "txtbxDir";
            this.txtbxDir.Size = new System.Drawing.Size(394, 20);
            this.txtbxDir.TabIndex = 2;
            this.txtbxDir.TextChanged += new System.EventHandler(this.txtbxDir_TextChanged);
            // 
            // dataGridViewDir
            // 
            this.dataGridViewDir.AllowUserToAddRows = false;
            this.dataGridViewDir.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDir.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewDir.Location = new System.Drawing.Point(3, 16);
            this.dataGridViewDir.Name = "dataGridViewDir";
            this.dataGridViewDir.Size = new System.Drawing.Size(267, 114);
            this.dataGridViewDir.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataGridViewDir);
            this.groupBox1.Location = new System.Drawing.Point(12, 81);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(273, 133);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Records";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dataGridViewCat);
            this.groupBox2.Location = new System.Drawing.Point(291, 81);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(128, 135);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Catalog List";
            // 
            // next20CatalogColumnToolStripMenuItem
            // 
            this.next20CatalogColumnToolStripMenuItem.Name = "next20CatalogColumnToolStripMenuItem";
            this.next20CatalogColumnToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.PageDown)));
            this.next20CatalogColumnToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.next20CatalogColumnToolStripMenuItem.Text = "Next 20 Catalog Column";
            this.next20CatalogColumnToolStripMenuItem.Click += new System.EventHandler(this.next20CatalogColumnToolStripMenuItem_Click);
            // 
            // previous20CatalogColumnToolStripMenuItem
            // 
            this.previous20CatalogColumnToolStripMenuItem.Name = "previous20CatalogColumnToolStripMenuItem";
            this.previous20CatalogColumnToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.PageUp)));
            this.previous20CatalogColumnToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.previous20CatalogColumnToolStripMenuItem.Text = "Previous 20 Catalog Column";
            this.previous20CatalogColumnToolStripMenuItem.Click += new System.EventHandler(this.previous20CatalogColumnToolStripMenuItem_Click);
            // 
            // showDetailedLogToolStripMenuItem
            // 
            this.showDetailedLogToolStripMenuItem.Name = "showDetailedLogToolStripMenuItem";
            this.showDetailedLogToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.showDetailedLogToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.showDetailedLogToolStripMenuItem.Text = "@Show detailed log";
            this.showDetailedLogToolStripMenuItem.Click += new System.EventHandler(this.showDetailedLogToolStripMenuItem_Click);
            // 
            // dataGridViewCat
            // 
            this.dataGridViewCat.AllowUserToAddRows = false;
            this.dataGridViewCat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewCat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewCat.Location = new System.Drawing.Point(3, 16);
            this.dataGridViewCat.Name = "dataGridViewCat";
            this.dataGridViewCat.Size = new System.Drawing.Size(122, 116);
            this.dataGridViewCat.TabIndex = 4;
            this.dataGridViewCat.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCat_CellClick);
            // 
            // clearDatabasePathTableToolStripMenuItem
            // 
            this.clearDatabasePathTableToolStripMenuItem.Name = "clearDatabasePathTableToolStripMenuItem";
            this.clearDatabasePathTableToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
            this.clearDatabasePathTableToolStripMenuItem.Text = "&Clear database path table";
            this.clearDatabasePathTableToolStripMenuItem.Click += new System.EventHandler(this.clearDatabasePathTableToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 218);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtbxDir);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "File Inventory";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDir)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newDirectoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.TextBox txtbxDir;
        private System.Windows.Forms.ToolStripMenuItem clearStringToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewStringToolStripMenuItem;
        private System.Windows.Forms.DataGridView dataGridViewDir;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ToolStripMenuItem next20CatalogColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previous20CatalogColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showDetailedLogToolStripMenuItem;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.DataGridView dataGridViewCat;
        private System.Windows.Forms.ToolStripMenuItem clearDatabasePathTableToolStripMenuItem;
    }
}
