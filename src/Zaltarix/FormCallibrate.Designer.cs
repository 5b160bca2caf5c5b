namespace Zaltarix
{
    partial class FormCallibrate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCallibrate));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemMode = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemOK = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItemSummary = new System.Windows.Forms.MenuItem();
            this.menuItemC1Edit = new System.Windows.Forms.MenuItem();
            this.menuItemC2Edit = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemZoomOut = new System.Windows.Forms.MenuItem();
            this.panel4 = new System.Windows.Forms.Panel();
            this.textBoxOrder = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ViewerPictureBoxAssign = new welraRio.WindowsMobile.ViewerPictureBox.TViewerPictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelAssignC2 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxC2Lo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxC2La = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxC2Y = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxC2X = new System.Windows.Forms.TextBox();
            this.panelAssignC1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxC1Lo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxC1La = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxC1Y = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxC1X = new System.Windows.Forms.TextBox();
            this.panelSummary = new System.Windows.Forms.Panel();
            this.labelC2GeoY = new System.Windows.Forms.Label();
            this.labelC2XY = new System.Windows.Forms.Label();
            this.labelC1GeoX = new System.Windows.Forms.Label();
            this.labelC1GeoY = new System.Windows.Forms.Label();
            this.labelC1XY = new System.Windows.Forms.Label();
            this.labelC2GeoX = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelGeoAssignQuality = new System.Windows.Forms.Label();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ViewerPictureBoxAssign)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelAssignC2.SuspendLayout();
            this.panelAssignC1.SuspendLayout();
            this.panelSummary.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemMode);
            this.mainMenu1.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemMode
            // 
            this.menuItemMode.Text = "Mode";
            this.menuItemMode.Click += new System.EventHandler(this.menuItemMode_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemOK);
            this.menuItemMenu.MenuItems.Add(this.menuItemCancel);
            this.menuItemMenu.MenuItems.Add(this.menuItem5);
            this.menuItemMenu.MenuItems.Add(this.menuItemSummary);
            this.menuItemMenu.MenuItems.Add(this.menuItemC1Edit);
            this.menuItemMenu.MenuItems.Add(this.menuItemC2Edit);
            this.menuItemMenu.MenuItems.Add(this.menuItem1);
            this.menuItemMenu.MenuItems.Add(this.menuItemZoomOut);
            this.menuItemMenu.Text = "Menu";
            // 
            // menuItemOK
            // 
            this.menuItemOK.Text = "OK";
            this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // menuItemSummary
            // 
            this.menuItemSummary.Checked = true;
            this.menuItemSummary.Text = "Summary";
            this.menuItemSummary.Click += new System.EventHandler(this.menuItemSummary_Click);
            // 
            // menuItemC1Edit
            // 
            this.menuItemC1Edit.Text = "C1 Edit";
            this.menuItemC1Edit.Click += new System.EventHandler(this.menuItemC1Edit_Click);
            // 
            // menuItemC2Edit
            // 
            this.menuItemC2Edit.Text = "C2 Edit";
            this.menuItemC2Edit.Click += new System.EventHandler(this.menuItemC2Edit_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // menuItemZoomOut
            // 
            this.menuItemZoomOut.Text = "Zoom Out";
            this.menuItemZoomOut.Click += new System.EventHandler(this.menuItemZoomOut_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.textBoxOrder);
            this.panel4.Controls.Add(this.textBoxName);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(240, 21);
            // 
            // textBoxOrder
            // 
            this.textBoxOrder.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxOrder.Location = new System.Drawing.Point(0, 0);
            this.textBoxOrder.Name = "textBoxOrder";
            this.textBoxOrder.Size = new System.Drawing.Size(55, 19);
            this.textBoxOrder.TabIndex = 0;
            this.textBoxOrder.TextChanged += new System.EventHandler(this.textBoxOrder_TextChanged);
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxName.Location = new System.Drawing.Point(54, 0);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(186, 19);
            this.textBoxName.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel2);
            this.panel5.Controls.Add(this.panel1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 21);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(240, 245);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ViewerPictureBoxAssign);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(148, 245);
            // 
            // ViewerPictureBoxAssign
            // 
            this.ViewerPictureBoxAssign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ViewerPictureBoxAssign.Location = new System.Drawing.Point(0, 0);
            this.ViewerPictureBoxAssign.Name = "ViewerPictureBoxAssign";
            this.ViewerPictureBoxAssign.Size = new System.Drawing.Size(148, 245);
            this.ViewerPictureBoxAssign.DoubleClick += new System.EventHandler(this.ViewerPictureBoxAssign_DoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelAssignC2);
            this.panel1.Controls.Add(this.panelAssignC1);
            this.panel1.Controls.Add(this.panelSummary);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(148, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(92, 245);
            // 
            // panelAssignC2
            // 
            this.panelAssignC2.Controls.Add(this.label5);
            this.panelAssignC2.Controls.Add(this.textBoxC2Lo);
            this.panelAssignC2.Controls.Add(this.label6);
            this.panelAssignC2.Controls.Add(this.textBoxC2La);
            this.panelAssignC2.Controls.Add(this.label7);
            this.panelAssignC2.Controls.Add(this.textBoxC2Y);
            this.panelAssignC2.Controls.Add(this.label8);
            this.panelAssignC2.Controls.Add(this.textBoxC2X);
            this.panelAssignC2.Location = new System.Drawing.Point(42, 200);
            this.panelAssignC2.Name = "panelAssignC2";
            this.panelAssignC2.Size = new System.Drawing.Size(89, 125);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(18, 13);
            this.label5.Text = "Lo:";
            // 
            // textBoxC2Lo
            // 
            this.textBoxC2Lo.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC2Lo.Location = new System.Drawing.Point(22, 64);
            this.textBoxC2Lo.Name = "textBoxC2Lo";
            this.textBoxC2Lo.Size = new System.Drawing.Size(64, 19);
            this.textBoxC2Lo.TabIndex = 2;
            this.textBoxC2Lo.TextChanged += new System.EventHandler(this.textBoxC2Lo_TextChanged);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(3, 95);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(18, 13);
            this.label6.Text = "La:";
            // 
            // textBoxC2La
            // 
            this.textBoxC2La.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC2La.Location = new System.Drawing.Point(22, 91);
            this.textBoxC2La.Name = "textBoxC2La";
            this.textBoxC2La.Size = new System.Drawing.Size(64, 19);
            this.textBoxC2La.TabIndex = 3;
            this.textBoxC2La.TextChanged += new System.EventHandler(this.textBoxC2La_TextChanged);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(3, 37);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(18, 13);
            this.label7.Text = "Y:";
            // 
            // textBoxC2Y
            // 
            this.textBoxC2Y.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC2Y.Location = new System.Drawing.Point(22, 33);
            this.textBoxC2Y.Name = "textBoxC2Y";
            this.textBoxC2Y.Size = new System.Drawing.Size(64, 19);
            this.textBoxC2Y.TabIndex = 1;
            this.textBoxC2Y.TextChanged += new System.EventHandler(this.textBoxC2Y_TextChanged);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(3, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(18, 13);
            this.label8.Text = "X:";
            // 
            // textBoxC2X
            // 
            this.textBoxC2X.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC2X.Location = new System.Drawing.Point(22, 6);
            this.textBoxC2X.Name = "textBoxC2X";
            this.textBoxC2X.Size = new System.Drawing.Size(64, 19);
            this.textBoxC2X.TabIndex = 0;
            this.textBoxC2X.TextChanged += new System.EventHandler(this.textBoxC2X_TextChanged);
            // 
            // panelAssignC1
            // 
            this.panelAssignC1.Controls.Add(this.label3);
            this.panelAssignC1.Controls.Add(this.textBoxC1Lo);
            this.panelAssignC1.Controls.Add(this.label4);
            this.panelAssignC1.Controls.Add(this.textBoxC1La);
            this.panelAssignC1.Controls.Add(this.label2);
            this.panelAssignC1.Controls.Add(this.textBoxC1Y);
            this.panelAssignC1.Controls.Add(this.label1);
            this.panelAssignC1.Controls.Add(this.textBoxC1X);
            this.panelAssignC1.Location = new System.Drawing.Point(6, 57);
            this.panelAssignC1.Name = "panelAssignC1";
            this.panelAssignC1.Size = new System.Drawing.Size(89, 126);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 13);
            this.label3.Text = "Lo:";
            // 
            // textBoxC1Lo
            // 
            this.textBoxC1Lo.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC1Lo.Location = new System.Drawing.Point(22, 64);
            this.textBoxC1Lo.Name = "textBoxC1Lo";
            this.textBoxC1Lo.Size = new System.Drawing.Size(64, 19);
            this.textBoxC1Lo.TabIndex = 2;
            this.textBoxC1Lo.TextChanged += new System.EventHandler(this.textBoxC1Lo_TextChanged);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(18, 13);
            this.label4.Text = "La:";
            // 
            // textBoxC1La
            // 
            this.textBoxC1La.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC1La.Location = new System.Drawing.Point(22, 91);
            this.textBoxC1La.Name = "textBoxC1La";
            this.textBoxC1La.Size = new System.Drawing.Size(64, 19);
            this.textBoxC1La.TabIndex = 3;
            this.textBoxC1La.TextChanged += new System.EventHandler(this.textBoxC1La_TextChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(18, 13);
            this.label2.Text = "Y:";
            // 
            // textBoxC1Y
            // 
            this.textBoxC1Y.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC1Y.Location = new System.Drawing.Point(22, 33);
            this.textBoxC1Y.Name = "textBoxC1Y";
            this.textBoxC1Y.Size = new System.Drawing.Size(64, 19);
            this.textBoxC1Y.TabIndex = 1;
            this.textBoxC1Y.TextChanged += new System.EventHandler(this.textBoxC1Y_TextChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.Text = "X:";
            // 
            // textBoxC1X
            // 
            this.textBoxC1X.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.textBoxC1X.Location = new System.Drawing.Point(22, 6);
            this.textBoxC1X.Name = "textBoxC1X";
            this.textBoxC1X.Size = new System.Drawing.Size(64, 19);
            this.textBoxC1X.TabIndex = 0;
            this.textBoxC1X.TextChanged += new System.EventHandler(this.textBoxC1X_TextChanged);
            // 
            // panelSummary
            // 
            this.panelSummary.Controls.Add(this.labelC2GeoY);
            this.panelSummary.Controls.Add(this.labelC2XY);
            this.panelSummary.Controls.Add(this.labelC1GeoX);
            this.panelSummary.Controls.Add(this.labelC1GeoY);
            this.panelSummary.Controls.Add(this.labelC1XY);
            this.panelSummary.Controls.Add(this.labelC2GeoX);
            this.panelSummary.Location = new System.Drawing.Point(45, 24);
            this.panelSummary.Name = "panelSummary";
            this.panelSummary.Size = new System.Drawing.Size(89, 96);
            // 
            // labelC2GeoY
            // 
            this.labelC2GeoY.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelC2GeoY.Location = new System.Drawing.Point(3, 77);
            this.labelC2GeoY.Name = "labelC2GeoY";
            this.labelC2GeoY.Size = new System.Drawing.Size(83, 13);
            this.labelC2GeoY.Text = "La: -88,8888888";
            // 
            // labelC2XY
            // 
            this.labelC2XY.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelC2XY.Location = new System.Drawing.Point(3, 51);
            this.labelC2XY.Name = "labelC2XY";
            this.labelC2XY.Size = new System.Drawing.Size(83, 13);
            this.labelC2XY.Text = "C2: x8888 y8888";
            // 
            // labelC1GeoX
            // 
            this.labelC1GeoX.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelC1GeoX.Location = new System.Drawing.Point(3, 16);
            this.labelC1GeoX.Name = "labelC1GeoX";
            this.labelC1GeoX.Size = new System.Drawing.Size(83, 14);
            this.labelC1GeoX.Text = "Lo: -88,8888888";
            // 
            // labelC1GeoY
            // 
            this.labelC1GeoY.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelC1GeoY.Location = new System.Drawing.Point(3, 29);
            this.labelC1GeoY.Name = "labelC1GeoY";
            this.labelC1GeoY.Size = new System.Drawing.Size(83, 13);
            this.labelC1GeoY.Text = "La: -88,8888888";
            // 
            // labelC1XY
            // 
            this.labelC1XY.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelC1XY.Location = new System.Drawing.Point(3, 3);
            this.labelC1XY.Name = "labelC1XY";
            this.labelC1XY.Size = new System.Drawing.Size(83, 13);
            this.labelC1XY.Text = "C1: x8888 y8888";
            // 
            // labelC2GeoX
            // 
            this.labelC2GeoX.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelC2GeoX.Location = new System.Drawing.Point(3, 64);
            this.labelC2GeoX.Name = "labelC2GeoX";
            this.labelC2GeoX.Size = new System.Drawing.Size(83, 13);
            this.labelC2GeoX.Text = "Lo: -88,8888888";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.labelGeoAssignQuality);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(92, 21);
            // 
            // labelGeoAssignQuality
            // 
            this.labelGeoAssignQuality.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
            this.labelGeoAssignQuality.Location = new System.Drawing.Point(3, 3);
            this.labelGeoAssignQuality.Name = "labelGeoAssignQuality";
            this.labelGeoAssignQuality.Size = new System.Drawing.Size(83, 16);
            this.labelGeoAssignQuality.Text = "Quality: 100%";
            // 
            // FormCallibrate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.ControlBox = false;
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "FormCallibrate";
            this.Text = "Callibrate";
            this.Load += new System.EventHandler(this.FormCallibrate_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormCallibrate_KeyDown);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViewerPictureBoxAssign)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panelAssignC2.ResumeLayout(false);
            this.panelAssignC1.ResumeLayout(false);
            this.panelSummary.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItemMode;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem menuItemSummary;
        private System.Windows.Forms.MenuItem menuItemC1Edit;
        private System.Windows.Forms.MenuItem menuItemC2Edit;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemZoomOut;
        private System.Windows.Forms.MenuItem menuItemOK;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel2;
        private welraRio.WindowsMobile.ViewerPictureBox.TViewerPictureBox ViewerPictureBoxAssign;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelAssignC2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxC2Lo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxC2La;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxC2Y;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxC2X;
        private System.Windows.Forms.Panel panelAssignC1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxC1Lo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxC1La;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxC1Y;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxC1X;
        private System.Windows.Forms.Panel panelSummary;
        private System.Windows.Forms.Label labelC2GeoY;
        private System.Windows.Forms.Label labelC2XY;
        private System.Windows.Forms.Label labelC1GeoX;
        private System.Windows.Forms.Label labelC1GeoY;
        private System.Windows.Forms.Label labelC1XY;
        private System.Windows.Forms.Label labelC2GeoX;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelGeoAssignQuality;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxOrder;
    }
}
