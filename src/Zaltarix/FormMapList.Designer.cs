namespace Zaltarix
{
    partial class FormMapList
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItemDummy;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem menuItemUse;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemAdd;
        private System.Windows.Forms.MenuItem menuItemRemove;
        private System.Windows.Forms.MenuItem menuItemCallibrate;
        private System.Windows.Forms.DataGrid DataGridMaps;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnOrder;
        private System.Windows.Forms.BindingSource tMapListBindingSource;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnCallibrated;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnName;
        private System.Windows.Forms.MenuItem menuItemImport;
        private System.Windows.Forms.MenuItem menuItemExport;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemExportMap;
        private System.Windows.Forms.MenuItem menuItemAllMaps;
        private TMapList FMaps;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMapList));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemDummy = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemUse = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.menuItemCallibrate = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemImport = new System.Windows.Forms.MenuItem();
            this.menuItemExport = new System.Windows.Forms.MenuItem();
            this.menuItemExportMap = new System.Windows.Forms.MenuItem();
            this.menuItemAllMaps = new System.Windows.Forms.MenuItem();
            this.tMapListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DataGridMaps = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumnOrder = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnCallibrated = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnName = new System.Windows.Forms.DataGridTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tMapListBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemDummy);
            this.mainMenu1.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemDummy
            // 
            this.menuItemDummy.Enabled = false;
            this.menuItemDummy.Text = "";
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemUse);
            this.menuItemMenu.MenuItems.Add(this.menuItemCancel);
            this.menuItemMenu.MenuItems.Add(this.menuItem3);
            this.menuItemMenu.MenuItems.Add(this.menuItemAdd);
            this.menuItemMenu.MenuItems.Add(this.menuItemRemove);
            this.menuItemMenu.MenuItems.Add(this.menuItemCallibrate);
            this.menuItemMenu.MenuItems.Add(this.menuItem1);
            this.menuItemMenu.MenuItems.Add(this.menuItemImport);
            this.menuItemMenu.MenuItems.Add(this.menuItemExport);
            this.menuItemMenu.Text = "Menu";
            // 
            // menuItemUse
            // 
            this.menuItemUse.Text = "Use map";
            this.menuItemUse.Click += new System.EventHandler(this.menuItemUse_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Text = "Add";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Text = "Remove";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // menuItemCallibrate
            // 
            this.menuItemCallibrate.Text = "Callibrate";
            this.menuItemCallibrate.Click += new System.EventHandler(this.menuItemCallibrate_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // menuItemImport
            // 
            this.menuItemImport.Text = "Import";
            this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
            // 
            // menuItemExport
            // 
            this.menuItemExport.MenuItems.Add(this.menuItemExportMap);
            this.menuItemExport.MenuItems.Add(this.menuItemAllMaps);
            this.menuItemExport.Text = "Export";
            // 
            // menuItemExportMap
            // 
            this.menuItemExportMap.Text = "Map";
            this.menuItemExportMap.Click += new System.EventHandler(this.menuItemExportMap_Click);
            // 
            // menuItemAllMaps
            // 
            this.menuItemAllMaps.Text = "All maps";
            this.menuItemAllMaps.Click += new System.EventHandler(this.menuItemAllMaps_Click);
            // 
            // tMapListBindingSource
            // 
            this.tMapListBindingSource.DataSource = typeof(TMapList);
            // 
            // DataGridMaps
            // 
            this.DataGridMaps.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
            this.DataGridMaps.DataSource = this.tMapListBindingSource;
            this.DataGridMaps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridMaps.Location = new System.Drawing.Point(0, 0);
            this.DataGridMaps.Name = "DataGridMaps";
            this.DataGridMaps.PreferredRowHeight = 30;
            this.DataGridMaps.RowHeadersVisible = false;
            this.DataGridMaps.Size = new System.Drawing.Size(240, 266);
            this.DataGridMaps.TabIndex = 0;
            this.DataGridMaps.TableStyles.Add(this.dataGridTableStyle1);
            this.DataGridMaps.Resize += new System.EventHandler(this.DataGridMaps_Resize);
            this.DataGridMaps.DoubleClick += new System.EventHandler(this.DataGridMaps_DoubleClick);
            this.DataGridMaps.CurrentCellChanged += new System.EventHandler(this.DataGridMaps_CurrentCellChanged);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumnOrder);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumnCallibrated);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumnName);
            // 
            // dataGridTextBoxColumnOrder
            // 
            this.dataGridTextBoxColumnOrder.Format = "";
            this.dataGridTextBoxColumnOrder.FormatInfo = null;
            this.dataGridTextBoxColumnOrder.HeaderText = "Ord.";
            this.dataGridTextBoxColumnOrder.MappingName = "Order";
            this.dataGridTextBoxColumnOrder.Width = 40;
            // 
            // dataGridTextBoxColumnCallibrated
            // 
            this.dataGridTextBoxColumnCallibrated.Format = "";
            this.dataGridTextBoxColumnCallibrated.FormatInfo = null;
            this.dataGridTextBoxColumnCallibrated.HeaderText = "Clb.";
            this.dataGridTextBoxColumnCallibrated.MappingName = "Callibrated";
            this.dataGridTextBoxColumnCallibrated.Width = 40;
            // 
            // dataGridTextBoxColumnName
            // 
            this.dataGridTextBoxColumnName.Format = "";
            this.dataGridTextBoxColumnName.FormatInfo = null;
            this.dataGridTextBoxColumnName.HeaderText = "Name";
            this.dataGridTextBoxColumnName.MappingName = "Name";
            this.dataGridTextBoxColumnName.Width = 200;
            // 
            // FormMapList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.DataGridMaps);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "FormMapList";
            this.Text = "Maps";
            this.Load += new System.EventHandler(this.FormMapList_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMapList_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.tMapListBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
